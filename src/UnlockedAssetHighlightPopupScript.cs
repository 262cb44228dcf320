/*
 * Shows a preview of an asset the player has just unlocked, or one offered as a free trial, and
 * lets them go straight to using it. OnShow stores the popup data in fields before the base call,
 * and OnEnable reads those fields to pick one of four preview images and the message, so it shows
 * whatever the last OnShow stored. tryWithAsset hands the same type and indices to the location,
 * table or paddle design managers. Update keeps the free-trial message in step with the matching
 * offer tab text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedAssetHighlightPopupScript : Popup
{
    public Image assetLocation;
    public Image assetTable;
    public Image assetPaddle;
    public Image assetPremiumPaddle;
    public Text popupmsg;
    public string popupMsg;
    private int assetType;
    private int index;
    private int subIndex;
    private bool isFreeItemDisplay;
    public Text titleText;

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // isData marks a free-trial display and data is the asset type; StoreItemType and packId
        // become index and subIndex.
        isFreeItemDisplay = data.isData;
        assetType = data.data;
        index = data.StoreItemType;
        subIndex = data.packId;
        base.OnShow(cb, data);
    }


    public void OnEnable()
    {
        // Hides all four preview containers so only the one chosen below is visible; an unmatched
        // type shows none and leaves text empty.
        assetLocation.transform.parent.gameObject.SetActive(false);
        assetTable.transform.parent.gameObject.SetActive(false);
        assetPaddle.transform.parent.gameObject.SetActive(false);
        assetPremiumPaddle.transform.parent.gameObject.SetActive(false);
        string text = string.Empty;

        if (assetType == (int)PackManager.StoreItemType.Location)
        {
            assetLocation.sprite = GameManager.Packinstance.LocationSprites[index];
            text = "<b>" + LocalizationData.instance.getText(CONTROLLER.LocationNames[index]) + "</b>";
            assetLocation.transform.parent.gameObject.SetActive(true);
            if (isFreeItemDisplay == false) { 
            // Each unlock display lowers the saved count under this key by one; with no key saved,
            // GetInt gives 0 and the count becomes -1.
            int Tempno = PlayerPrefs.GetInt("RecentUnlockLocationDisplayedCount");
                Tempno--;
            PlayerPrefs.SetInt("RecentUnlockLocationDisplayedCount", Tempno);
            }
        }
        else if (assetType == (int)PackManager.StoreItemType.Table)
        {
            assetTable.sprite = GameManager.Packinstance.TableSprites[index];
            text = "<b>" + LocalizationData.instance.getText(CONTROLLER.TableNames[index]) + "</b>";
            assetTable.transform.parent.gameObject.SetActive(true);
            if (isFreeItemDisplay == false) { 

            int Tempno = PlayerPrefs.GetInt("RecentUnlockTableDisplayedCount");
                Tempno--;
            PlayerPrefs.SetInt("RecentUnlockTableDisplayedCount", Tempno);
            }
        }
        else if (assetType == (int)PackManager.StoreItemType.Paddle)
        {
            // index picks the paddle category (0 shape, 1 colour, 2 sticker), and subIndex names
            // the sprite in that category's resource list. Shapes are scaled to 0.3 and the others
            // to 0.8. Any other index keeps the previous sprite and leaves text empty.
            if (index == 0)
            {
                assetPaddle.sprite = Resources.Load("PaddleShapes2D/" + CONTROLLER.PaddleShapes2DSpriteResourceNames[subIndex], typeof(Sprite)) as Sprite;
                assetPaddle.transform.parent.localScale = Vector2.one * 0.3f;
                text = "<b>PADDLE SHAPE</b>";
            }
            else if (index == 1)
            {
                assetPaddle.sprite = Resources.Load("RacketMaterials2D/" + CONTROLLER.PaddleMaterials2DSpriteResourceNames[subIndex], typeof(Sprite)) as Sprite;
                assetPaddle.transform.parent.localScale = Vector2.one * 0.8f;
                text = "<b>PADDLE COLOUR</b>";
            }
            else if (index == 2)
            {
                assetPaddle.sprite = Resources.Load("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[subIndex], typeof(Sprite)) as Sprite;
                assetPaddle.transform.parent.localScale = Vector2.one * 0.8f;
                text = "<b>PADDLE STICKER</b>";
            }
            // Resizes the image to the loaded sprite's own pixel size, so the parent scale set
            // above decides the displayed size.
            assetPaddle.SetNativeSize();
            assetPaddle.transform.parent.gameObject.SetActive(true);
            if (isFreeItemDisplay == false) { 

            int Tempno = PlayerPrefs.GetInt("RecentUnlockPaddleDesignDisplayedCount");
            Tempno--;
            PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount", Tempno);
            }
        }
        else if (assetType == (int)PackManager.StoreItemType.PremiumPaddle)
        {
            // index selects the tier and subIndex the paddle within it; premium paddles decrement
            // no display count.
            string PremiumpaddleSpritename = "PremiumPaddles_2D/"
                + GameManager.instance.premiumPaddlesData.tierData[index].tierPaddles[subIndex].sprite_ResourceName;
            assetPremiumPaddle.sprite = Resources.Load(PremiumpaddleSpritename, typeof(Sprite)) as Sprite;
            text = "<b>" + GameManager.instance.premiumPaddlesData.tierData[index].tierPaddles[subIndex].paddleTitle + "</b>";
            assetPremiumPaddle.transform.parent.gameObject.SetActive(true);
        }

        if (isFreeItemDisplay == false)
        {
            popupmsg.text = "You've unlocked " + text;
            titleText.text = "NEW UNLOCK";
        }
        else
        {
            // popupMsg keeps the message without the offer line, so Update can append the current
            // offer text each frame without stacking copies.
            popupMsg = "Experience the " + text;
            popupmsg.text = "Experience the " + text;
            titleText.text = "FREE TRIAL";
        }

    }

    /// <summary>
    /// Hides the popup first, then selects the asset in the matching manager and calls its
    /// ContinueButton.
    /// </summary>
    public void tryWithAsset()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UnlockedAssetHightlightPopup);
        if (assetType == (int)PackManager.StoreItemType.Location)
        {
            GameManager.Locationinstance.UserSelection(index);
            GameManager.Locationinstance.ContinueButton();
          
        }
        else if (assetType == (int)PackManager.StoreItemType.Table)
        {
            GameManager.Tableinstance.OnUserSelection(index);
            GameManager.Tableinstance.ContinueButton();
          
        }
        else if (assetType == (int)PackManager.StoreItemType.Paddle)
        {
            // Opens the list for the category in index before Selection(subIndex) and
            // ContinueButton run.
            if (index == (int)UserSelectionDetails.DesignType.PaddleShape)
            {
                GameManager.PaddleDesignInstance.ListRacketShapes_Button();
            }
            else if (index == (int)UserSelectionDetails.DesignType.PaddleColor)
            {
                GameManager.PaddleDesignInstance.ListRacketMaterials_Button();
            }
            else if (index == (int)UserSelectionDetails.DesignType.PaddleSticker)
            {
                GameManager.PaddleDesignInstance.ListPaddle_Pattern_Designs_Button();
            }
            GameManager.PaddleDesignInstance.Selection(subIndex);
            GameManager.PaddleDesignInstance.ContinueButton();
        }
        else if (assetType == (int)PackManager.StoreItemType.PremiumPaddle)
        {
            // Premium paddles set isGoingToGame before opening the premium list, then select by
            // subIndex alone.
            GameManager.PaddleDesignInstance.isGoingToGame = true;
            GameManager.PaddleDesignInstance.List_Premium_Paddle_Button();
            GameManager.PaddleDesignInstance.Selection(subIndex);
            GameManager.PaddleDesignInstance.ContinueButton();
        }
    }

    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UnlockedAssetHightlightPopup);
    }

    /// <summary>
    /// In free-trial mode, rebuilds the message every frame from popupMsg plus a line read from the
    /// matching offer tab button. It uses type codes 1 to 4, with index for locations and tables
    /// and subIndex for paddles.
    /// </summary>
    private void Update()
    {
        if (isFreeItemDisplay)
        {
            if (assetType == 1)
            {
                popupmsg.text = popupMsg + "\n" + GameManager.Locationinstance.OfferTabButton[index].transform.GetChild(1).GetComponent<Text>().text;
            }
            else if (assetType == 2)
            {
                popupmsg.text = popupMsg + "\n" + GameManager.Tableinstance.OfferTabButton[index].transform.GetChild(1).GetComponent<Text>().text;
            }
            else if (assetType == 3)
            {
                popupmsg.text = popupMsg + "\n" + GameManager.PaddleDesignInstance.paddleDesignItem[subIndex].OfferTabButton.transform.GetChild(1).GetComponent<Text>().text;
            }
            else if (assetType == 4)
            {
                // Premium offer text sits on the first child's first child, not on the second
                // child used by the other types.
                popupmsg.text = popupMsg + "\n" + GameManager.PaddleDesignInstance.premiumPaddleDesignItem[subIndex].OfferTabButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
            }
        }
    }


}
