/*
 * Waits delayTime seconds after each enable, then rotates rayRect about negative z at 10 degrees
 * per second. The frame time is floored at 0.007 s for both the wait and the spin.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {
    public RectTransform rayRect;
    public float delayTime;
     float rotateStartTime;


    void OnEnable()
    {
        rotateStartTime = 0;
    }

    void Update()
    {
        float dTime = Time.deltaTime;
        if (dTime < 0.007)
        {
            dTime = 0.007f;
        }
        if (rotateStartTime >= delayTime)
        {
            rayRect.Rotate(Vector3.forward * -10f * dTime);
        }
        else
        {
            rotateStartTime += dTime;
        }
    }
}
