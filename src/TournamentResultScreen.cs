/*
 * Runs each time the tournament result screen is enabled: it logs the stage reached for the
 * current mode, picks a win or loss presentation from the sets won, then animates it, with the
 * button locked until the sequence ends. A win shows the olive-branch image with a sprite loaded
 * from Resources. A loss shows a text message, except a Championship loss with CTn of 9, which is
 * shown like a win with a second-place sprite. The olive branch fills in or the loss text scales
 * up, then the tap-to-continue text appears.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TournamentResultScreen : MonoBehaviour
{
    public Image tournamentResultText;
    /// <summary>
    /// Only index 0, the default, and index 3, the World Tour win, are read.
    /// </summary>
    float[] resultTextYvals = new float[] { 27, 27, 27, -15 };
    public RectTransform tapToContinueText;
    public Image oliveBranchAnimBGImage;
    public Image oliveBranchFillAnimImage;
    public Text tournamentLossResultText;

    private void OnEnable()
    {
        GetComponent<MultiImageButton>().interactable = false;
        // This is a copy of the position, so changes reach the sprite only when it is written back
        // in the olive-branch path.
        Vector2 resultTextPos = tournamentResultText.GetComponent<RectTransform>().anchoredPosition;
        resultTextPos.y = resultTextYvals[0];
        if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            // Logs the stored counter plus one, so a Bn of 0 is sent as "1".
            AnalyticsManager.instance.logEvent("Blitz", "StageReached", (ProgressManager.instance.data.BlitzData.Bn + 1).ToString());
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            AnalyticsManager.instance.logEvent("Knockout", "StageReached", (ProgressManager.instance.data.KnockOutData.Kn + 1).ToString());
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            AnalyticsManager.instance.logEvent("Championship", "StageReached", (ProgressManager.instance.data.tournamentData.CTn + 1).ToString());
        }
        // A strict comparison, so tied sets take the loss path.
        if (ResultScreen.instance.scoreManager.PlayerWonSets > ResultScreen.instance.scoreManager.AIWonSets)
        {
            oliveBranchAnimBGImage.gameObject.SetActive(true);
            tournamentLossResultText.gameObject.SetActive(false);
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                // A CTn of 9 shows the tournament-win sprite, and any other value shows the
                // third-place sprite.
                if (ProgressManager.instance.data.tournamentData.CTn == 9)
                {
                    tournamentResultText.sprite = Resources.Load<Sprite>("TournamentResultTexts/WonTournament");
                }
                else
                {
                    tournamentResultText.sprite = Resources.Load<Sprite>("TournamentResultTexts/Won3rdPlace");
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                tournamentResultText.sprite = Resources.Load<Sprite>("TournamentResultTexts/WonWorldTour");
                // The World Tour sprite sits lower, at -15 instead of 27.
                resultTextPos.y = resultTextYvals[3];
            }
            else
            {
                tournamentResultText.sprite = Resources.Load<Sprite>("TournamentResultTexts/WonTournament");
            }
        }
        else
        {
            oliveBranchAnimBGImage.gameObject.SetActive(false);
            tournamentLossResultText.gameObject.SetActive(true);
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                if (ProgressManager.instance.data.tournamentData.CTn == 9)
                {
                    // Swaps the toggles back so this loss is shown through the olive-branch path.
                    oliveBranchAnimBGImage.gameObject.SetActive(true);
                    tournamentLossResultText.gameObject.SetActive(false);
                    tournamentResultText.sprite = Resources.Load<Sprite>("TournamentResultTexts/Won2ndPlace");
                }
                else
                {
                    tournamentLossResultText.text = "SORRY! YOU'VE <b>LOST</b>\nTHE TOURNAMENT";
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                tournamentLossResultText.text = "SORRY! YOU'VE <b>LOST</b>\nTHE WORLD WONDER TOUR";
            }
            else
            {
                tournamentLossResultText.text = "SORRY! YOU'VE <b>LOST</b>\nTHE TOURNAMENT";
            }
        }
        Sequence s = DOTween.Sequence();
        tapToContinueText.localScale = Vector2.zero;
        // This branch covers both wins and the Championship second place.
        if (oliveBranchAnimBGImage.gameObject.activeSelf)
        {
            // Sizing to the newly loaded sprite before positioning keeps the rect matched to it.
            tournamentResultText.SetNativeSize();
            tournamentResultText.GetComponent<RectTransform>().anchoredPosition = resultTextPos;
            // Resetting to zero replays the one-second fill from empty on every enable, starting
            // at 0.3 seconds.
            oliveBranchFillAnimImage.fillAmount = 0;
            s.Insert(0.3f, oliveBranchFillAnimImage.DOFillAmount(1, 1f));
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CrowdCheerWinPoint);
        }
        else
        {
            // Starting from zero lets the loss text grow to full size between 0.3 and 1.3 seconds.
            tournamentLossResultText.gameObject.GetComponent<RectTransform>().localScale = Vector2.zero;
            s.Insert(0.3f, tournamentLossResultText.gameObject.GetComponent<RectTransform>().DOScale(1f, 1f));
        }
        s.Insert(1f, tapToContinueText.DOScale(1f, 0.01f));
        s.Insert(1f, tapToContinueText.DOMoveY(tapToContinueText.anchoredPosition.y - 200, 0.5f).From());
        // The last tween, the slide, ends at 1.5 seconds, so the button unlocks then.
        s.AppendCallback(() => GetComponent<MultiImageButton>().interactable = true);
    }
}
