/*
 * Plays an intro animation each time the revenge screen is enabled, with its button kept
 * non-interactive until the end. The title shrinks into place, the inner background grows in from
 * half a second, and the tap-to-continue text pops in and jumps up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RevengeInGameScreen : MonoBehaviour
{
    public Image opponentImage;
    public Text opponentName;
    public Text opponentLeagueText;
    public Image opponentLeagueImage;
    public Text opponentXP;
    public Text screenTitleText;
    public RectTransform tapToContinueTextRect;
    public RectTransform innerBGRect;
    private void OnEnable()
    {
        GetComponent<MultiImageButton>().interactable = false;
        animOnEnable();
    }

    void animOnEnable()
    {
        // Resetting to one first means the From() tween always runs from scale 2 back to 1,
        // whatever scale an earlier run left.
        screenTitleText.GetComponent<RectTransform>().localScale = Vector2.one;
        tapToContinueTextRect.localScale = Vector2.zero;
        innerBGRect.localScale = Vector2.zero;
        Sequence s = DOTween.Sequence();
        s.Append(screenTitleText.GetComponent<RectTransform>().DOScale(2f, 0.5f).From());
        s.Insert(0.5f, innerBGRect.DOScale(1f, 0.5f));
        s.Insert(0.6f, tapToContinueTextRect.DOScale(1f, 0.01f));
        s.Insert(0.6f, tapToContinueTextRect.DOLocalMoveY(tapToContinueTextRect.localPosition.y - 100, 0.01f).From());
        // Appended after every tween, so it fires once the background finishes, at about one
        // second.
        s.AppendCallback(() => GetComponent<MultiImageButton>().interactable = true);
    }
}
