/*
 * Limits auto-rotation to the two landscape orientations. If the screen is currently taller than
 * wide, it first forces LandscapeLeft, then after one real-time second returns to AutoRotation,
 * which the flags keep landscape-only. This runs on Awake when enabled, on every enable, and again
 * one second after enabling; instance points to the last script that woke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenOrientaitonLandscapeOnly : MonoBehaviour
{
   
   public static ScreenOrientaitonLandscapeOnly instance;
   private void Awake() 
   { 
       instance=this;
       if(enabled)
            setTheOrientation(); 
   } 
   private void OnEnable() 
   { 
       setTheOrientation(); 
       Invoke("setTheOrientation",1f);
   } 

   public void setTheOrientation()
   {
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
        // A portrait-shaped screen is forced to LandscapeLeft at once instead of waiting for the
        // device to rotate.
        if (Screen.width < Screen.height)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        StartCoroutine(changeOrientation());
   }

   IEnumerator changeOrientation()
   {
        yield return new WaitForSecondsRealtime(1.0f);
        // AutoRotation now honours only the landscape flags set above.
        Screen.orientation = ScreenOrientation.AutoRotation;
   }
}
