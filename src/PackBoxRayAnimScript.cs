/*
 * Each time the object is enabled, its first child scales up from zero over 0.3 seconds, then
 * spins clockwise at 10 degrees per second for 1.2 seconds, then scales back to zero over 0.3
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class PackBoxRayAnimScript : MonoBehaviour {

    Transform ray;
    bool startRotate = false;

	// Use this for initialization
	void Awake () {
        // The object needs at least one child; the first one is the ray.
        ray = transform.GetChild(0);
    }
    private void OnEnable()
    {
        startRotate = false;
        ray.localScale = Vector3.zero;
        DG.Tweening.Sequence sq = DG.Tweening.DOTween.Sequence();
        sq.Append(ray.DOScale(Vector3.one, 0.3f));
        sq.AppendCallback(() => {
            startRotate = true;
            Invoke("stopRayRotation",1.2f);
        });
    }

    void stopRayRotation() {
        startRotate = false;
        DG.Tweening.Sequence sq = DG.Tweening.DOTween.Sequence();
        sq.Append(ray.DOScale(Vector3.zero, 0.3f));
    }
	
	// Update is called once per frame
	void Update () {
       if(startRotate)
        ray.Rotate(Vector3.forward * Time.deltaTime * (-10f));
	}
}
