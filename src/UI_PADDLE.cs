/*
 * Spins this transform about its local y axis. A single-finger drag that starts off any UI element
 * turns it with smoothed speed. After the finger lifts, a 3-second countdown runs before it turns
 * by itself at speed degrees per second. A multi-finger touch sets touchOnSticker, so the next
 * single touch that begins only clears that flag and does not start a drag.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using DG.Tweening;

public class UI_PADDLE : MonoBehaviour
{

	private float yRotaton;
	[HideInInspector]
	public bool AntiRotate;

	private Vector3 mousePos;
	private float baseAngle;

	public bool isPicked;
	private Vector2 currentViewPortPoint;
	public RectTransform touchArea;
	Transform currPaddle;

	public float speed;
	float timer;
	void Awake(){
		currPaddle = transform;
	}

	float touchDelta;
	Vector2 currentPositon, lastPositon;
	float currentSpeed = 0;
	float velocity;

	bool touchOnSticker = false;

	Vector3 rotation;

	void Update(){ 

		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Began) {
			if (!IsPointerOverUIObject () && !touchOnSticker) {
				isPicked = true;
				timer = 3;
			} else if (touchOnSticker) {
				touchOnSticker = false;
			}
		} else if (Input.touchCount > 1) {
			isPicked = false;
			touchOnSticker = true;
			timer = 3;
		} else if((Input.touchCount==1) && !isPicked && touchOnSticker){ //Waiting for single input to follow
			timer = 3;
		}


		if (Input.touchCount == 1 && isPicked) {
			touchDelta = -Input.GetTouch (0).deltaPosition.x;
			// Damps toward a target proportional to screen width. Example: a drag of -4 px on a
			// 1080-wide screen targets 216; at that speed and 60 fps each frame adds 216 × 0.75 /
			// 60 = 2.7 degrees.
			currentSpeed = Mathf.SmoothDamp (currentSpeed, touchDelta * Screen.width / 20f, ref velocity, 0.2f);
			rotation = currPaddle.localRotation.eulerAngles;
			rotation.y += Time.deltaTime * (currentSpeed * 0.75f);
			currPaddle.localRotation = Quaternion.Euler (rotation);
			timer = 3;
		} else {
			// While the timer runs, dragging stays off and no auto spin happens.
			if (timer > 0) {
				timer -= Time.deltaTime;
				isPicked = false;
			} else {
				rotation = currPaddle.localRotation.eulerAngles;
				rotation.y += Time.deltaTime * speed;
				currPaddle.localRotation = Quaternion.Euler (rotation);
				if (touchOnSticker) {
					touchOnSticker = false;
				}
			}
		}
	}

	bool IsPointerOverUIObject()
	{
		PointerEventData eventDataCurrentPosition = new PointerEventData (EventSystem.current);
	

		eventDataCurrentPosition.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (eventDataCurrentPosition, results);
		// Any raycast hit at the mouse position counts as being over UI.
		return results.Count > 0;
	}

   
	public void ResetPaddleRotation(float yRotVal){
		// Gives a 5-second pause before the auto spin resumes.
		timer = 5;
		currPaddle.localRotation = Quaternion.Euler (new Vector3 (0, yRotVal, 0));
	}

}
