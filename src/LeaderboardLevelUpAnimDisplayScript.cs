/*
 * Shows the leaderboard rows just above the player after a match and animates the player's row
 * climbing past the entries they now beat. OnEnable fills row 0 with the player's previous rank
 * and value, and fills up to four opponent rows from animdata. It also counts how many of those
 * rows the player's new value exceeds, which is animPos. After a short DOTween delay, a nested
 * sequence swaps row positions, rewrites ranks and values, and then unlocks the tap and close
 * buttons, which stay disabled for the whole animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardLevelUpAnimDisplayScript : MonoBehaviour
{
    public Text[] playersRank;
    public Text[] playersName;
    public Text[] playersSeasonXP;
    public Button tapBtn;
    /// <summary>
    /// Row RectTransforms in display order, with index 0 for the player; only the first five slots
    /// are filled, because the loop below stops at four opponents.
    /// </summary>
    RectTransform[] tabs;
    /// <summary>
    /// Number of rows the player climbs past (0 to 4), and also the index in tabs of the slot the
    /// player row ends in.
    /// </summary>
    int animPos;
    public Text LeaderboardTitle;
    public Text ValuesText;
    public Text congratsText;

    int playerAnimPos;

    void OnEnable()
    {
        tapBtn.interactable = false;
        GameManager.instance.IsCloseBtnDisabled = true;

        if (GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.boardtitle != null)
        {
            LeaderboardTitle.text = "LEADERBOARD";
        }

        int playersCount = GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata.Length;

        // Rank before the match; opponent row i + 1 shows this rank minus (i + 1), so rows count
        // upward toward rank 1.
        int playersPrevPos = GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.current.position;

        tabs = new RectTransform[playersCount + 1];

        animPos = 0;
        playersRank[0].text = playersPrevPos.ToString();
        playersName[0].text = ProgressManager.instance.data.playerName;


        if (GameManager.Packinstance.isArcadeMode())
        {
            ValuesText.text = "Personal Best Time";
            playersSeasonXP[0].text = CONTROLLER.convertToStopWatchTime((float)GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.current.value).ToString();
        }
        else
        {
            ValuesText.text = LocalizationData.instance.getText(116) + " " + LocalizationData.instance.getText(117);
            playersSeasonXP[0].text = GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.current.value.ToString();
        }


        tabs[0] = playersRank[0].transform.parent.parent.GetComponent<RectTransform>();
        tabs[0].gameObject.SetActive(true);

        // The UI has four opponent rows; rows beyond playersCount are hidden so a short animdata
        // leaves no stale entries showing.
        for (int i = 0; i < 4; i++)
        {
            if (i < playersCount)
            {
                playersRank[i + 1].text = (playersPrevPos - (i + 1)).ToString();
                playersName[i + 1].text = GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].playername;

                if (GameManager.Packinstance.isArcadeMode())
                {
                    playersSeasonXP[i + 1].text = CONTROLLER.convertToStopWatchTime((float)GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].value).ToString();
                }
                else
                {
                    playersSeasonXP[i + 1].text = GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].value.ToString();
                }

                tabs[i + 1] = playersRank[i + 1].transform.parent.parent.GetComponent<RectTransform>();
                tabs[i + 1].gameObject.SetActive(true);

                // animPos ends as the highest i + 1 whose opponent value is below the player's
                // current value, because later matches overwrite earlier ones. Example: player XP
                // 105 and opponents 100, 103, 110, 130 give animPos = 2. Arcade modes compare the
                // best time for Rings, Towers or otherwise Mutators instead.
                if (!GameManager.Packinstance.isArcadeMode())
                {
                    if ((int)ProgressManager.instance.data.playerXPInCurrentSeason > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].value)
                    {
                        animPos = i + 1;
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
                {
                    if (ProgressManager.instance.data.highestRingPlayedTime > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].value)
                    {
                        animPos = i + 1;
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
                {
                    if (ProgressManager.instance.data.highestTowerPlayedTime > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].value)
                    {
                        animPos = i + 1;
                    }
                }
                else
                {
                    if (ProgressManager.instance.data.highestMutatorPlayedTime > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[i].value)
                    {
                        animPos = i + 1;
                    }
                }

            }
            else
            {
                playersRank[i + 1].transform.parent.parent.gameObject.SetActive(false);
            }
        }

        Sequence sqnce = DOTween.Sequence();

        // Row positions are read only inside this callback, after the delay, by which time the
        // layout group has placed the rows.
        sqnce.AppendInterval(0.1f);

        sqnce.AppendCallback(() =>
        {
            sqnce = DOTween.Sequence();

            // The layout group is switched off so it does not override the anchoredPosition tweens
            // on its rows.
            tabs[0].parent.GetComponent<VerticalLayoutGroup>().enabled = false;

            float waitTime = 1.5f;

            sqnce.AppendInterval(waitTime);

            sqnce.AppendCallback(() =>
            {
                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.LeaderBoardRankUp);
            });

            // The player row takes the y of row animPos, and each overtaken row i shifts down into
            // the y of row i - 1. Example animPos = 2: player goes to row 2's y, row 1 to row 0's
            // y, row 2 to row 1's y.
            float[] yValues = new float[tabs.Length];

            yValues[0] = tabs[animPos].anchoredPosition.y;

            for (int i = 1; i < animPos + 1; i++)
            {
                yValues[i] = tabs[i - 1].anchoredPosition.y;
            }

            float moveDuration = 1.0f;


            // With no climb, the only tween targets the player row's own position, and the tiny
            // duration keeps the later steps short.
            if (animPos == 0)
            {
                moveDuration = 0.01f;
            }

            for (int i = 0; i < animPos + 1; i++)
            {
                // Every move is inserted at waitTime so all rows move together as the rank-up
                // sound plays.
                sqnce.Insert(waitTime, tabs[i].DOAnchorPosY(yValues[i], moveDuration));
            }

            // Appended intervals start after the inserted moves end, so the texts update halfway
            // between the end of the moves and the button unlock.
            sqnce.AppendInterval(moveDuration / 2);

            sqnce.AppendCallback(() =>
            {
                // Example: previous rank 10 with animPos 2 gives the player rank 8, while
                // overtaken rows showing 9 and 8 become 10 and 9.
                playersRank[0].text = (playersPrevPos - animPos).ToString();

                if (!GameManager.Packinstance.isArcadeMode())
                {
                    playersSeasonXP[0].text = ProgressManager.instance.data.playerXPInCurrentSeason.ToString();
                }
                else
                {
                    if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
                    {
                        playersSeasonXP[0].text = CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime).ToString();
                    }
                    else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
                    {
                        playersSeasonXP[0].text = CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime).ToString();
                    }
                    else
                    {
                        playersSeasonXP[0].text = CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime).ToString();
                    }
                }

                for (int i = 1; i < animPos + 1; i++)
                {
                    playersRank[i].text = (playersPrevPos - i + 1).ToString();
                }

            });

            sqnce.AppendInterval(moveDuration / 2);

            sqnce.AppendCallback(() =>
            {
                tapBtn.interactable = true;
                GameManager.instance.IsCloseBtnDisabled = false;
            });
        });

        // Set immediately rather than by the sequence; it depends on beating animdata[0], the
        // entry directly above the previous rank.
        if (isRankedUP())
        {
            congratsText.text = "<b><size=64>CONGRATULATIONS!</size></b>\nYOU'VE <b>RANKED UP!</b>";
        }
        else if (GameManager.Packinstance.isArcadeMode())
        {
            congratsText.text = "Beat your Personal Best & rank up the Leaderboard!";
        }
        else
        {
            congratsText.text = "Gain more XPs to RANK UP!";
        }


    }

    /// <summary>
    /// Hides this screen and opens the winning pack display, which is the next step in the result
    /// screen chain.
    /// </summary>
    public void tapToContinue()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        this.gameObject.SetActive(false);
        ResultScreen.instance.inGameWinningPackDisplayScript.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rings, Mutators and Towers count as ranked up when the current stopwatch time exceeds
    /// animdata[0].value. Any other mode also requires the player to have won more sets than the
    /// AI, with season XP above that value.
    /// </summary>
    bool isRankedUP()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            if (NwStopWatch.instance.getCurrentStopWatchTime() > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[0].value)
            {
                return true;
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            if (NwStopWatch.instance.getCurrentStopWatchTime() > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[0].value)
            {
                return true;
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
        {
            if (NwStopWatch.instance.getCurrentStopWatchTime() > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[0].value)
            {
                return true;
            }
        }
        else
        {
            if (ResultScreen.instance.scoreManager.PlayerWonSets > ResultScreen.instance.scoreManager.AIWonSets)
            {
                if ((int)ProgressManager.instance.data.playerXPInCurrentSeason > GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata[0].value)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
