/*
 * Downloads a banner texture into a material for an in-game ad board. In build index 2 it also
 * scales and moves the board for portrait or landscape. The server setting IN_GAME_AD_BOARD_BANNER
 * holds a flag and a URL separated by '|', and the image loads only when the flag parses as true.
 * If server values have not arrived yet, a coroutine checks every 1.5 seconds until they do or the
 * internet check fails. Once nativeADUpdated is set, later enables skip the download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AddBannerRandomScript : MonoBehaviour {

    public Material mat;
    int indexBannerIndex; //0 - generic, 1 daily win, 2 vip club
    public bool nativeADUpdated=false;
    bool isPortrait = false;
    Transform adBoardObj;

    void Awake()
    {
        // The board is the grandparent transform; Awake runs before OnEnable, so it is set before
        // updateScreenPos uses it.
        adBoardObj = transform.parent.parent;
    }

    private void OnEnable()
    {
        if(!nativeADUpdated)
        {
            if (CONTROLLER.isGotDynamicValueFromServer)
            {
                StartCoroutine(loadImage(mat,CONTROLLER.IN_GAME_AD_BOARD_BANNER));
            }
            else
            {
                StartCoroutine(isGotServerData());
            }
        }
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Both the reported orientation and the real width and height must agree; otherwise
            // the board is left as it is until the orientationChanged event fires.
            if ((Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) && Screen.width < Screen.height)
            {
                isPortrait = true;
                updateScreenPos(false);
            }
            else if ((Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) && Screen.width > Screen.height)
            {
                isPortrait = false;
                updateScreenPos(true);
            }
            // OnDisable removes a delegate built from the same method and instance, which counts
            // as equal, so the handler is unsubscribed correctly.
            CameraMovement.orientationChanged += new Utilities.orientationChanged(updateScreenPos);
        }
    }
    IEnumerator isGotServerData()
    {
        while(! CONTROLLER.isGotDynamicValueFromServer)
        {
            yield return new WaitForSeconds(1.5f);
            // When the connection check fails the loop stops early, and the check below then skips
            // the download.
            if(! DynamoDBInitializerScript.instance.CheckInternetConnection(true)) // parameter - isAppNotRefreshed, true to not to refresh app in case of no internet.
            {
                break;
            }
        }

        if (CONTROLLER.isGotDynamicValueFromServer)
        {
            StartCoroutine(loadImage(mat, CONTROLLER.IN_GAME_AD_BOARD_BANNER));
        }
    }

    IEnumerator loadImage(Material mat,string url)
    {
        // The first part must parse as a bool, or bool.Parse throws; a first part of "true" loads
        // the image from the second part.
        string[] str = url.Split('|');
        if (bool.Parse(str[0])) // will load image only if the value is true. this 'true' decided by developers.
        {
            url = str[1];
            WWW poster = new WWW(url);
            yield return poster;

                if (poster.error == null || poster.error == string.Empty)
                {
                    // The 4 by 4 texture is only a placeholder, since LoadImageIntoTexture
                    // replaces its size with the downloaded image's.
                    Texture2D tex = new Texture2D(4, 4,TextureFormat.DXT5,false);
                    poster.LoadImageIntoTexture(tex);
                    if (tex != null)
                    {
                        mat.mainTexture = tex;
                        nativeADUpdated = true;
                    }
                    poster.Dispose();
                    poster = null;
                }
        }
    }

    private void OnDisable() {
        StopCoroutine(isGotServerData());
        CameraMovement.orientationChanged -= new Utilities.orientationChanged(updateScreenPos);
    }

    void updateScreenPos(bool isLandScape)
    {
        if (isLandScape)
        {
            adBoardObj.localPosition = Vector3.zero;
            adBoardObj.localScale = Vector3.one;
        }
        else
        {
            // Portrait shrinks the board to 70 percent and lowers it slightly; landscape restores
            // the default transform.
            adBoardObj.localPosition = new Vector3(0, -0.23f, 0);
            adBoardObj.localScale = new Vector3(0.7f,0.7f, 1);
        }
    }
}
