/*
 * Animates the league progress bar and a shine marker from the previous league to the current one,
 * then pops in and spins that league's ray graphic. OnEnable builds the tween chain and keeps the
 * tap and close buttons disabled until it finishes. Update rotates the active ray, and
 * tapToContinue picks the next result screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeagueProgressingDisplayScript : MonoBehaviour
{
    public Image leagueProgressBar;
    public RectTransform shineRect;

    int prevLeagueIndex;
    int currentLeagueIndex;
    int rayAnimIndex;

    float progressBarWidth;
    public RectTransform[] leagueRays;

    public Button tapBtn;

    public Text ProgressText;

    void Awake()
    {
        // Width of the bar's third sibling, used to place the shine marker across five league
        // stops.
        progressBarWidth = (leagueProgressBar.transform.parent.GetChild(2).GetComponent<RectTransform>().sizeDelta.x / 1.0f);
    }
    void OnEnable()
    {
        prevLeagueIndex = GameManager.instance.previousLeagueIndex;
        currentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;

        tapBtn.interactable = false;
        GameManager.instance.IsCloseBtnDisabled = true;

        if (prevLeagueIndex < currentLeagueIndex)
        {
            ProgressText.text = ("<b><size=64>" + LocalizationData.instance.getText(121) + "</size></b>\n" + LocalizationData.instance.getText(132) + " <b>" + LocalizationData.instance.getText(133) + "!</b>");
        }
        else
        {
            ProgressText.text = ("<b><size=64>" + LocalizationData.instance.getText(139) + "!</size></b>\n" + LocalizationData.instance.getText(132) + " <b>" + LocalizationData.instance.getText(138) + "!</b>");
        }

        for (int i = 0; i < leagueRays.Length; i++)
        {
            leagueRays[i].gameObject.SetActive(false);
        }
        rayAnimIndex = -1;
        // Fill is 0.025 plus 0.239 per league index, so index 0 gives 0.025 and index 4 gives
        // 0.981.
        leagueProgressBar.fillAmount = prevLeagueIndex * 0.239f + 0.025f;

        Vector2 pos = shineRect.anchoredPosition;
        // Leagues sit a quarter width apart, centred on zero; with width 400, index 0 is at -200
        // and index 4 at +200.
        pos.x = ((prevLeagueIndex * (progressBarWidth / 4.0f)) - (progressBarWidth / 2.0f));
        shineRect.anchoredPosition = pos;

        float targetFillAmount = currentLeagueIndex * 0.239f + 0.025f;

        float targetXPos = ((currentLeagueIndex * (progressBarWidth / 4.0f)) - (progressBarWidth / 2.0f));

        Sequence sqnce = DOTween.Sequence();
        sqnce.Append(leagueProgressBar.DOFillAmount(targetFillAmount, 2));
        // Inserting at 0 runs the marker move alongside the 2 second fill.
        sqnce.Insert(0.0f, shineRect.DOAnchorPosX(targetXPos, 2, false));
        sqnce.AppendCallback(() => {
            GameManager.instance.IsCloseBtnDisabled = false;

            if (currentLeagueIndex == 4)
            {
                targetFillAmount = 1;
            }

            // leagueRays needs an entry for every league index that can be current.
            leagueRays[currentLeagueIndex].gameObject.SetActive(true);
            leagueRays[currentLeagueIndex].GetComponent<RectTransform>().localScale = Vector2.zero;

            sqnce = DOTween.Sequence();
            sqnce.Append(leagueRays[currentLeagueIndex].GetComponent<RectTransform>().DOScale(Vector2.one * 0.25f,0.5f));
            sqnce.AppendCallback(() => {
                tapBtn.interactable = true;
                // Setting the index starts the rotation in Update; -1 keeps it idle.
                rayAnimIndex = currentLeagueIndex;
            }
            );
        });

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CrowdCheerWinPoint);
    }

    void Update()
    {
        if (rayAnimIndex > -1)
        {
            // Spins the ray clockwise at 30 degrees per second.
            leagueRays[rayAnimIndex].transform.Rotate(new Vector3(0, 0, Time.deltaTime * -30));
        }
    }

    public void tapToContinue()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        this.gameObject.SetActive(false);

        // The modes unlock screen is shown once per result screen. After that comes the
        // leaderboard animation if the score manager allows it, otherwise the winning pack
        // display.
        if (!ResultScreen.instance.isModesUnlockScreenDisplayed)
        {
            ResultScreen.instance.isModesUnlockScreenDisplayed = true;
            ResultScreen.instance.modesUnlockDisplayScript.gameObject.SetActive(true);
        }
        else if (ResultScreen.instance.scoreManager.canplayLeaderboardAnim())
        {
            ResultScreen.instance.leaderBoardLevelUpAnimDisplayScript.gameObject.SetActive(true);
        }
        else
        {
            ResultScreen.instance.inGameWinningPackDisplayScript.gameObject.SetActive(true);
        }
    }
}
