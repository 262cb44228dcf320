/*
 * Snaps a horizontal ScrollRect so that the child nearest the center marker ends up centered. A
 * new touch cancels any snap tween. With no touch and no tween running, ScreenSnap waits until
 * scrolling drops below 100 or the layout is marked dirty, then tweens the content to the closest
 * child. When the tween ends, it raises snapFix with the chosen index and marks the state settled,
 * so no further snap runs until the next touch or SetDirty. On the tournament country screen it
 * also flashes the first letter of the centered name.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UI_AutoSnap : MonoBehaviour
{
    [HideInInspector]
    public ScrollRect mScrollRect;
    [HideInInspector]
    public RectTransform[] childRect;
    [HideInInspector]
    public RectTransform mContent;

    public RectTransform center;
    /// <summary>
    /// Local X that the content moves to, measured in the ScrollRect's space.
    /// </summary>
    float DstntnXVal;
    float distFromStart;
    float distFromEnd;

    float dist;
    float prevDist;
    int currIndex;
    float AnimTime = 0.3f;
    string prevText, currText;
    RectTransform currTarget;
    Sequence sqnce, fade;
    public bool snap, touch, dirty;
    public Text orderName;
    public bool animRunning;
    private bool settled;

    public static event snapBroadcasts snapFix;

    public void OnEnable()
    {
        mScrollRect = GetComponent<ScrollRect>();
        mContent = transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>();
        // Index 0 is mContent itself and each active direct child counts, so the scan in
        // OnValueChange starts at 1.
        var rects = new System.Collections.Generic.List<RectTransform> { mContent };
        foreach (Transform child in mContent)
        {
            if (child.gameObject.activeInHierarchy && child is RectTransform)
            {
                rects.Add((RectTransform)child);
            }
        }
        childRect = rects.ToArray();
        SetDirty();
        if (orderName != null)
        {
            orderName.DOFade(0f, 0f);
        }
    }

    private void Update()
    {
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            touch = true;
            if (sqnce != null)
            {
                sqnce.Kill();
                sqnce = null;
            }
            snap = false;
            animRunning = false;
            settled = false;
            mScrollRect.horizontal = true;
        }
        else if (Input.touchCount > 0)
        {
            // While a finger stays down nothing is done, leaving the ScrollRect to scroll freely.
            return;
        }
        else if(sqnce == null)
        {
            if(touch)
            {
                touch = false;
            }
            ScreenSnap();
        }
    }

    public delegate void snapBroadcasts(int index);

    public void ScreenSnap()
    {
        if (((Mathf.Abs(mScrollRect.velocity.x) < 100f && !snap && !touch) || (dirty && !touch && !snap)))
        {
            mScrollRect.velocity = new Vector2(0, 0);
            if (dirty)
            {
                dirty = false;
                OnValueChange();
            }

            // dist holds the distance of the last child checked in OnValueChange, not of the
            // nearest one, so this skips the snap only when that last child sits exactly on
            // center.
            if (dist != 0 && !animRunning && !settled)
            {
                CenterOnItem(currTarget, currIndex);
            }
        }
    }
    public void OnValueChange()
    {
        // Starting with a very large distance makes the first child always the initial candidate.
        prevDist = 10000000000;
        for (int j = 1; j < childRect.Length; j++)
        {
            dist = Mathf.Abs((mScrollRect.transform.InverseTransformPoint(childRect[j].position) - mScrollRect.transform.InverseTransformPoint(center.position)).x);
            if (dist < prevDist)
            {
                prevDist = dist;
                currTarget = childRect[j];
                currIndex = j;
            }
        }

        // Child slots start at 1 because slot 0 is mContent, so subtracting one gives a zero-based
        // position among the active children; a nearest slot of 3 gives index 2.
        currIndex = currIndex - 1;
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.TournamentCountySelectionScreen)
        {
            DisplayNameOrder();
        }
    }

    void DisplayNameOrder()
    {
        // CountryName needs an entry for every child position. Only the first letter is compared,
        // and the fade plays only when it differs from the last letter shown, after any running
        // fade is killed.
        currText = CONTROLLER.CountryName[currIndex].Substring(0,1);
        int result = string.CompareOrdinal(currText, prevText);
        if (result != 0)
        {
            if (fade != null)
            {
                fade.Kill();
            }
            if (orderName != null)
            {
                orderName.text = currText;
                fade = DOTween.Sequence();
                fade.Append(orderName.DOFade(1f, 0.3f));
                fade.AppendInterval(0.3f);
                fade.Append(orderName.DOFade(0f, 0.4f));
            }
            prevText = currText;
        }
    }

    public void SetDirty()
    {
        dirty = true;
        settled = false;
    }

    public void CenterOnItem(RectTransform target, int index, float animTime = 0.3f)
    {
        snap = true;

        // For example, content at x 0 and a target at x 200 give -200, moving the content left by
        // the target's offset.
        DstntnXVal = ((Vector2)mScrollRect.transform.InverseTransformPoint(mContent.position) - (Vector2)mScrollRect.transform.InverseTransformPoint(target.position)).x;
        if (sqnce != null)
        {
            sqnce.Kill();
            sqnce = null;
        }
        sqnce = DOTween.Sequence();

        {
            sqnce.Append(mContent.DOLocalMoveX(DstntnXVal, animTime));
        }
        sqnce.AppendCallback(() =>
        {
            if (snapFix != null)
            {
                snapFix(index);
            }
            sqnce.Kill();
            sqnce = null;
            snap = false;
            animRunning = false;
            settled = true;
            mScrollRect.horizontal = true;
        });
        // SetUpdate(true) runs the tween on unscaled time, so the snap still completes when
        // Time.timeScale is 0.
        sqnce.SetUpdate(true);
    }
}
