/*
 * Shows or hides a native ad panel according to server-supplied flags chosen by index, and
 * downloads the ad image into downloadImg1 when index 0 or 1 is enabled. OnEnable first checks
 * whether server values have arrived; if not, it starts isGotServerData, which polls every 1.5
 * seconds and calls OnEnable again once they have, or deactivates the object when the connection
 * check fails. Index 2 instead shows one product entry based on a pipe-separated special-offer
 * string. loadImage fetches the URL through WWW and assigns the result as a new sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InAppProductNativeAd : MonoBehaviour {

    public ScrollRect scrollRect;
    public Image downloadImg1;
    public Image downloadImg2;
    private Image tempImg;
    public GameObject[] availableProducts;
    /// <summary>
    /// Selects which server flag and URL OnEnable uses; any value other than 0, 1 or 2 leaves the
    /// object as it is.
    /// </summary>
    public byte index = 1;

    void Start () {
        
    }

    IEnumerator isGotServerData()
    {
        while (!CONTROLLER.isGotDynamicValueFromServer)
        {
            yield return new WaitForSeconds(1.5f);
            // A failed connection check deactivates the panel and ends the polling.
            if (!DynamoDBInitializerScript.instance.CheckInternetConnection(true))
            {
                this.gameObject.SetActive(false);
                break;
            }
        }

        // Checked again because the loop can also end through the connection-failure path.
        if(CONTROLLER.isGotDynamicValueFromServer)
            OnEnable();
    }

    public void OnEnable()
    {
        if (CONTROLLER.isGotDynamicValueFromServer)
        {

            switch (index)
            {
                case 0:
                    if (!CONTROLLER.SOLVIRA_NATIVEAD0)
                    {
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.gameObject.SetActive(true);

                        StartCoroutine(loadImage(downloadImg1, CONTROLLER.SOLVIRA_NATIVEAD0_URL));
                    }
                    break;
                case 1:
                    if (!CONTROLLER.INAPP_PRODCUT_NATIVEAD1)
                    {
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                        StartCoroutine(loadImage(downloadImg1, CONTROLLER.INAPP_PRODCUT_NATIVEAD1_URL));
                    }
                    break;
                case 2:
                    if (!CONTROLLER.INAPP_PRODCUT_NATIVEAD2)
                    {
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                        // Hides every entry before one is shown, so only entry 4 can stay visible;
                        // availableProducts needs at least five elements.
                        for (byte i = 0; i < availableProducts.Length; i++)
                        {
                            availableProducts[i].SetActive(false);
                        }

                        string[] products = CONTROLLER.STORE_SPECIAL_OFFER.Split('|');
                        // Only the first field is read: "true|..." shows entry 4, while
                        // "false|..." hides the whole panel.
                        if (bool.Parse(products[0]))
                        {
                            availableProducts[4].SetActive(true);
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
        else
        {
            StartCoroutine(isGotServerData());
        }
    }

    IEnumerator loadImage(Image img,string url)
    {
        // Small placeholder; LoadImageIntoTexture replaces its size and contents with the
        // downloaded image.
        Texture2D offerTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);

        WWW www = new WWW(url);

        yield return www;

        if (www.isDone)
        {
            // Any non-empty error ends the coroutine and leaves the image unchanged.
            if (!(www.error == null || www.error == string.Empty))
            {
                yield break;
            }
            else
            {
                // load image into already created empty texture
                www.LoadImageIntoTexture(offerTexture);
                Rect thumbRect = new Rect(0, 0, offerTexture.width, offerTexture.height);
                // Pivot at the centre, 100 pixels per world unit.
                Sprite newSprite = Sprite.Create(offerTexture, thumbRect, new Vector2(0.5f, 0.5f),100);
                img.sprite = newSprite;
                tempImg = img;
                www.Dispose();
                www = null;
                
            }
        }
    }

    
}
