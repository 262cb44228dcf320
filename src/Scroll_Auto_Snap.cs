/*
 * Keeps a horizontal ScrollRect snapped to whichever active child of scrollContent sits nearest
 * the scroll rect's x, and lights the matching page dot. OnEnable rebuilds the child and dot
 * lists, then either lines up a combo requested through StoreScreen or shifts content 400 units
 * left and marks the first page. onScrollValueChange records the nearest child in
 * scrollTargetIndex and dist. Once no finger is down and horizontal velocity is under 100, Update
 * calls centerOnItem, which tweens content to that child. centerSequence is non-null while a snap
 * runs, which stops Update from starting another, and a new touch kills it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class Scroll_Auto_Snap : MonoBehaviour
{

	public ScrollRect scrollRect;

	private Sequence centerSequence;

	private RectTransform currTarget;

	private List<RectTransform> childRect;

	public RectTransform scrollContent;

	private List<Image> scrollDots;
	public Transform scrollDotsParent;

	private Color currentPageColor;

	void Awake()
    {
		// Dividing by 255 brings each channel into Unity's 0–1 range, e.g. 246/255 ≈ 0.965, with
		// alpha 1.
		currentPageColor = new Color(246f, 243f, 6f, 255f)/255;

	}

	void OnEnable()
    {

		centerSequence.Kill (false);

		childRect = new List<RectTransform> ();

		scrollDots = new List<Image> ();
		// Only active children count as pages, so hidden items get no dot and cannot be snapped
		// to.
		for (int i = 0; i < scrollContent.childCount; i++) {
			if (scrollContent.GetChild (i).gameObject.activeSelf) {
				childRect.Add (scrollContent.GetChild (i).GetComponent<RectTransform> ());
			}

		}
		for (int i = 0; i < scrollDotsParent.childCount; i++) {
			// Dots are taken in child order and only the first childRect.Count are kept, so
			// scrollDots[i] matches childRect[i]; surplus dots are hidden.
			if (i < childRect.Count) {
				scrollDotsParent.GetChild (i).gameObject.SetActive (true);
				scrollDots.Add (scrollDotsParent.GetChild (i).GetComponent<Image> ());
				scrollDots [i].color = Color.grey;
			} else {
				scrollDotsParent.GetChild (i).gameObject.SetActive (false);
			}
		}


		scrollRect.normalizedPosition =  new Vector2(0f, scrollRect.normalizedPosition.y);
		if (childRect.Count <= 1)
        {
			// Assumes scrollDotsParent has at least one child even when there are no pages.
			scrollDots[0].gameObject.SetActive (false);
		} else {
			if (StoreScreen.instance != null)
			{
				if (StoreScreen.instance.comboDisplayType == 1 && StoreScreen.instance.SpecialOfferCombos[1].activeSelf ||
					(StoreScreen.instance.comboDisplayType == 2 && StoreScreen.instance.SpecialOfferCombos[2].activeSelf)) {
					float distance = 0f;
					if (StoreScreen.instance.comboDisplayType == 1)
					{
						// The gap between the scroll rect's local x and the combo's x in the
						// scroll rect's space; adding it to content moves the combo onto that x.
						distance = scrollRect.transform.localPosition.x - scrollRect.transform.InverseTransformPoint(StoreScreen.instance.SpecialOfferCombos [1].transform.position).x;
					}
					else if (StoreScreen.instance.comboDisplayType == 2)
					{
						distance = scrollRect.transform.localPosition.x - scrollRect.transform.InverseTransformPoint(StoreScreen.instance.SpecialOfferCombos [2].transform.position).x;
					}

					scrollContent.localPosition += Vector3.right*distance;
				} else {
					scrollDots[0].color = currentPageColor;
					scrollContent.localPosition = new Vector3 (scrollContent.localPosition.x - 400f, scrollContent.localPosition.y, scrollContent.localPosition.z);
					onScrollValueChange ();
				}
			}
            else
            {
				scrollDots[0].color = currentPageColor;
				scrollContent.localPosition = new Vector3(scrollContent.localPosition.x - 400f, scrollContent.localPosition.y, scrollContent.localPosition.z);
				onScrollValueChange();
			}
		}

		if (StoreScreen.instance != null)
		{
			// Cleared so that a combo request is applied on one enable only.
			StoreScreen.instance.comboDisplayType = 0;
		}

	}

    private void Update()
    {
        if (childRect.Count > 1)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // A new touch cancels any snap so the tween does not fight the drag; nulling
                    // the handle lets the snap restart after release.
                    centerSequence.Kill(false);
                    centerSequence = null;
                }
            }

            if (Input.touchCount == 0)
            {
                if (centerSequence == null)
                {
                    // Waits until momentum drops below 100 units per second before snapping.
                    if (Mathf.Abs(scrollRect.velocity.x) < 100)
                    {
                        centerOnItem();
                    }
                }
            }
        }
    }

    float dist;

	int scrollTargetIndex;

	public void onScrollValueChange(){
		if (childRect.Count > 1) {
			// Strict < keeps the earlier index on ties. Example: distances 300, 20, 180 pick index
			// 1, and dist is left at 180, the last child's value rather than the minimum.
			float minDist = 1000000;
			for (int i = 0; i < childRect.Count; i++) {
				dist = Mathf.Abs (scrollRect.transform.InverseTransformPoint (childRect [i].position).x - scrollRect.transform.localPosition.x);
				if (dist < minDist) {
					minDist = dist;
					scrollTargetIndex = i;
				}
				scrollDots [i].color = Color.grey;
			}

			scrollDots [scrollTargetIndex].color = currentPageColor;
		}
	}

	void centerOnItem(){
		// Uses scrollTargetIndex and dist as left by the last onScrollValueChange call.
		if (dist != 0) {
			currTarget = childRect [scrollTargetIndex];

			float distance = scrollRect.transform.localPosition.x - scrollRect.transform.InverseTransformPoint (currTarget.position).x;

			centerSequence.Kill (false);
			centerSequence = DOTween.Sequence ();

			centerSequence.Append (scrollContent.DOLocalMoveX (scrollContent.localPosition.x + distance, 0.5f));
			// Clearing the handle on completion lets Update snap again later.
			centerSequence.AppendCallback (() => {
				centerSequence = null;
			});
		}
	}
}
