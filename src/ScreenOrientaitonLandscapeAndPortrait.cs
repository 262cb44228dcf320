/*
 * Unlocks auto-rotation to all four orientations outside tutorial mode. It applies this on Awake,
 * again half a second later, and on every enable.
 */
using UnityEngine;

public class ScreenOrientaitonLandscapeAndPortrait : MonoBehaviour
{

    private void Awake() 
    { 
        setTheOrientation(); 
        Invoke("setTheOrientation",0.5f);
    }
    
    private void OnEnable() 
    { 
        setTheOrientation(); 
    } 

    public void setTheOrientation()
    {
            // A non-zero safe-area offset, as on screens with cutouts, makes this return early and
            // leaves the rotation settings untouched.
            if (Screen.safeArea.position.x > 0 || Screen.safeArea.position.y > 0)
            {
                return;
            }

            if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
            {
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
    }
}
