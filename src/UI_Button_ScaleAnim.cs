/*
 * Gives a UI element press feedback: pointer down plays a sound and tweens scaleObj toward
 * toScaleValue over 0.2 seconds, and pointer up kills that tween and snaps back to
 * originalScaleValue with a second sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Button_ScaleAnim : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private Sequence zoomIn;

	public ScrollRect parentSCroll;

	public RectTransform scaleObj;
	public Vector2 originalScaleValue,toScaleValue;

	bool isButtonPressed = false;
	Vector3 startPos;

	private void Awake(){
		// Falls back to this object's own RectTransform when none is assigned.
		if (scaleObj == null) {
			scaleObj = GetComponent<RectTransform>();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.ButtonClickZoom);
        isButtonPressed = true;
		zoomIn = DOTween.Sequence ();

		zoomIn.Append (scaleObj.DOScale( new Vector3 (toScaleValue.x, toScaleValue.y, 0f), 0.2f));
		startPos = new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,0);
	}

	public void OnPointerUp(PointerEventData eventData)
    {
		if (zoomIn != null) {
			zoomIn.Kill (false);
		}
		// The Vector2 converts to a Vector3 with z set to 0.
		scaleObj.localScale = originalScaleValue;
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
	}
}
