using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This screen is for choosing the match table, after the location. Like the location screen it
/// shows each table's lock and card progress, offers to buy a locked table outright, and previews
/// the chosen table; Continue moves on to the paddle screen.
/// </summary>
public class TableSelectionScreen : Screens
{
    public Text GameModeText;
    public GameObject[] LockedImage;
    public Text[] SelectionsListProgressText;
    public Image[] progressBar;
    public Image[] BgImglist;
    public Sprite selectedSprite, unSelectedSprite;
    public GameObject[] OfferTabButton;
    // Parent of the table preview; child 0 is kept, later children are earlier previews.
    public Transform tablePreviewHolder;

    [HideInInspector]
    public int tableSelected;
    LockAnimation[] lockAnimScript;
    int purchasedItemIndex;

    private void Awake()
    {
        // Registers this screen globally, as the location screen does; it starts hidden.
        GameManager.Tableinstance = this;
        tableSelected = ProgressManager.instance.data.userSelection.TblIndx;
        lockAnimScript = new LockAnimation[LockedImage.Length];
        for (int i = 0; i < LockedImage.Length; i++)
        {
            lockAnimScript[i] = LockedImage[i].GetComponent<LockAnimation>();
        }
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameManager.Tableinstance = null;
    }

    private void OnEnable()
    {
        GameModeText.text = GameManager.Locationinstance.GameModeText.text;
        updateProgressData();
        OnUserSelection(tableSelected);
    }

    private void OnDisable()
    {
        // Only a playable table is saved as the player's choice.
        if (isPlayable(tableSelected))
        {
            ProgressManager.instance.data.userSelection.TblIndx = tableSelected;
        }
    }

    bool isPlayable(int index)
    {
        return ProgressManager.instance.data.tablesUnlocked.Contains(index) || ProgressManager.instance.data.UnlockAll;
    }

    /// <summary>
    /// Everything starts locked at zero, then saved progress and unlocks are applied.
    /// </summary>
    void updateProgressData()
    {
        for (int i = 0; i < LockedImage.Length; i++)
        {
            OfferTabButton[i].SetActive(false);
            SelectionsListProgressText[i].text = "0/" + CONTROLLER.TablesMaxProgressCount[i].ToString();
            progressBar[i].fillAmount = 0f;
            LockedImage[i].SetActive(!isPlayable(i));
            progressBar[i].transform.parent.gameObject.SetActive(!isPlayable(i));
        }
        foreach (ProgressManager.UnlockProgress item in ProgressManager.instance.data.tableProgress)
        {
            SelectionsListProgressText[item.objectID].text = item.progress.ToString() + "/" + CONTROLLER.TablesMaxProgressCount[item.objectID].ToString();
            progressBar[item.objectID].fillAmount = item.progress * 1f / (CONTROLLER.TablesMaxProgressCount[item.objectID] * 1f);
        }
    }

    public void refreshAfterPurchase()
    {
        updateProgressData();
        OnUserSelection(purchasedItemIndex);
    }

    public void OnUserSelection(int INDEX)
    {
        if (LockedImage[INDEX].activeSelf && gameObject.activeSelf)
        {
            lockAnimScript[INDEX].startLockedAnimation(0f);
        }
        tableSelected = INDEX;
        for (int a = 0; a < BgImglist.Length; a++)
        {
            BgImglist[a].sprite = unSelectedSprite;
        }
        BgImglist[INDEX].sprite = selectedSprite;

        for (int i = 1; i < tablePreviewHolder.childCount; i++)
        {
            Destroy(tablePreviewHolder.GetChild(i).gameObject);
        }
        GameObject tableGO = Instantiate(Resources.Load<GameObject>("Tables/" + CONTROLLER.TablesResourceNames[INDEX]));
        tableGO.transform.parent = tablePreviewHolder;
        tableGO.transform.localPosition = Vector3.zero;
        tableGO.transform.localRotation = Quaternion.identity;
        tableGO.transform.ChangeLayersRecursively("LightLayer");
    }

    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LocationScreen);
    }

    public void ContinueButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (LockedImage[tableSelected].activeSelf)
        {
            displayBuyEntireItemPopup(tableSelected);
        }
        else
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.PaddleScreen);
        }
    }

    /// <summary>
    /// Offers the locked table for cash: the price covers only the missing pieces.
    /// </summary>
    public void displayBuyEntireItemPopup(int objectID, bool afterDailyDealPurchase = false)
    {
        PopupManager.popupData temp = new PopupManager.popupData();
        temp.isData = true;
        int pieces = CONTROLLER.TablesMaxProgressCount[objectID];
        foreach (ProgressManager.UnlockProgress item in ProgressManager.instance.data.tableProgress)
        {
            if (item.objectID == objectID)
            {
                pieces = CONTROLLER.TablesMaxProgressCount[objectID] - item.progress;
                break;
            }
        }
        temp.coins = pieces * CONTROLLER.ONE_TABLE_PIECE_COST_IN_CASH;
        temp.StoreItemType = 2;
        temp.data = objectID;
        temp.isMessage = afterDailyDealPurchase;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ItemLockedWarningPopup, temp);
        purchasedItemIndex = objectID;
    }
}
