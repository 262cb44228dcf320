using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// In-app purchases for real money, through Unity IAP. Start initialises the store with the
/// game's products; once the products arrive their prices are written into the store screen's
/// buttons and kept for the offer popups. A paid purchase hands the player the product through
/// the same claim popups that the store uses; a failed one tells the player so.
/// Product slots (productIdTextGameobject and productCashValue): 0-4 cash packs, 6 remove ads,
/// 7 location combo, 8 table combo, 10-19 the offers of OffersDisplayPopup. productOfferValue and
/// productCurrentPrice are indexed by offer number, the combo arrays by combo index.
/// </summary>
public class IAPHandler : MonoBehaviour, IStoreListener
{
    public static IAPHandler instance;

    static readonly string[] productIDs = {
        "cashpack_1", "cashpack_2", "cashpack_3", "cashpack_4", "cashpack_5", null,
        "removeads", "location_combo", "table_combo", null,
        "diamond_pack_combo", "gold_pack_combo", "cash_value_pack_1", "cash_value_pack_2",
        "festival_offer_1", "festival_offer_2", "starter_pack_1", "starter_pack_2", "mega_deal_1", "mega_deal_2" };
    // Product slot of each offer number (OffersDisplayPopup.offerID); offer 10 is a combo.
    static readonly int[] offerSlots = { 10, 11, 12, 13, 14, 15, 19, 16, 17, 18, -1, 6 };
    // Product slot of each combo index: 0 location combo, 1 table combo.
    static readonly int[] comboSlots = { 7, 8 };

    public Text[] productIdTextGameobject = new Text[20];
    // Cash that each product slot pays (cash packs, cash value packs), as set in the inspector.
    public int[] productCashValue = new int[20];
    public int[] productOfferValue = new int[12];
    public int[] productCurrentPrice = new int[12];
    public int[] comboItemsOfferValue = new int[4];
    public int[] comboItemsCurrentPrice = new int[4];
    public string[] comboItemsPriceTexts = new string[4];
    public string countryCurrencySymbol = string.Empty;

    [HideInInspector] public bool isInitialized;
    [HideInInspector] public bool getProdSuccess;
    [HideInInspector] public bool isFestivalOffer;
    [HideInInspector] public bool isStarterPack;
    [HideInInspector] public int starterPackType;

    IStoreController storeController;
    IExtensionProvider storeExtensions;
    bool isInitializing;
    string[] priceTexts = new string[20];

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Also called by the screens whenever they find the store not yet initialised.
    /// </summary>
    public void Start()
    {
        if (isInitialized || isInitializing)
            return;
        isInitializing = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < productIDs.Length; i++)
        {
            if (productIDs[i] != null)
                builder.AddProduct(productIDs[i], productIDs[i] == "removeads" ? ProductType.NonConsumable : ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Takes the price texts of a store screen's product buttons, and fills them in when the
    /// prices are known; otherwise starts the store.
    /// </summary>
    public void CheckControllerStatus(GameObject storeScreenObj)
    {
        StoreScreen store = storeScreenObj.GetComponent<StoreScreen>();
        if (store != null)
        {
            Button[] buttons = { store.CASHPacks1Button, store.CASHPacks2Button, store.CASHPacks3Button, store.CASHPacks4Button, store.CASHPacks5Button,
                null, store.RemoveAdsPack2Button, store.LocationComboButton, store.TableComboButton, null,
                null, null, null, null, store.SpecialOfferButton, null, store.Starter_Pack_1Button, store.Starter_Pack_2Button,
                store.Mega_Deal_Offer1Button, store.Mega_Deal_Offer2Button };
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i] != null && buttons[i].GetComponentInChildren<Text>() != null)
                    productIdTextGameobject[i] = buttons[i].GetComponentInChildren<Text>();
            }
        }
        if (isInitialized)
            updatePriceTexts();
        else
            Start();
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        isInitialized = true;
        isInitializing = false;
        for (int i = 0; i < productIDs.Length; i++)
        {
            Product product = productIDs[i] == null ? null : controller.products.WithID(productIDs[i]);
            if (product == null)
                continue;
            priceTexts[i] = product.metadata.localizedPriceString;
            if (string.IsNullOrEmpty(countryCurrencySymbol))
                countryCurrencySymbol = currencySymbol(priceTexts[i]);
            int offer = System.Array.IndexOf(offerSlots, i);
            if (offer >= 0)
                productCurrentPrice[offer] = (int)product.metadata.localizedPrice;
            int combo = System.Array.IndexOf(comboSlots, i);
            if (combo >= 0)
            {
                comboItemsCurrentPrice[combo] = (int)product.metadata.localizedPrice;
                comboItemsPriceTexts[combo] = priceTexts[i];
            }
        }
        updatePriceTexts();
        getProdSuccess = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        isInitializing = false;
        Debug.Log("IAP initialisation failed: " + error);
    }

    void updatePriceTexts()
    {
        for (int i = 0; i < productIdTextGameobject.Length; i++)
        {
            if (productIdTextGameobject[i] != null && priceTexts[i] != null)
                productIdTextGameobject[i].text = priceTexts[i];
        }
    }

    // The currency sign of a localized price, e.g. "$" of "$0.99".
    string currencySymbol(string price)
    {
        string symbol = string.Empty;
        foreach (char c in price)
        {
            if (!char.IsDigit(c) && c != '.' && c != ',' && !char.IsWhiteSpace(c))
                symbol += c;
        }
        return symbol;
    }

    public void purchaseTheCash(string productID)
    {
        buyProduct(productID);
    }

    public void BuyLocationCombo()
    {
        buyProduct(productIDs[comboSlots[0]]);
    }

    public void BuyTableCombo()
    {
        buyProduct(productIDs[comboSlots[1]]);
    }

    public void BuySpecialOfferComboPack2(string productID)
    {
        buyProduct(productID);
    }

    void buyProduct(string productID)
    {
        if (!isInitialized)
        {
            Start();
            return;
        }
        Product product = storeController.products.WithID(productID);
        if (product != null && product.availableToPurchase)
            storeController.InitiatePurchase(product);
        else
            OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
    }

    public void restore()
    {
        if (isInitialized)
            storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("IAP restore: " + result));
        else
            Start();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        int slot = System.Array.IndexOf(productIDs, id);
        PopupManager.popupData data = new PopupManager.popupData();
        data.isData = true;
        if (id == "removeads")
        {
            ProgressManager.instance.data.ads = false;
            if (StoreScreen.instance != null)
                StoreScreen.instance.RemoveAdsBtn.SetActive(false);
        }
        else if (id == "location_combo" || id == "table_combo")
        {
            // A negative index makes the claim popup award the combo of that store item type.
            data.IsNotGeneralStoreItem = true;
            data.StoreItemType = id == "location_combo" ? 1 : 2;
            data.data = -1;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, data);
        }
        else if (id.StartsWith("festival_offer"))
        {
            isFestivalOffer = true;
            showTheFestivalProductOneByOne();
        }
        else if (id.StartsWith("starter_pack"))
        {
            isStarterPack = true;
            if (StoreScreen.instance != null)
                StoreScreen.instance.buyStarterPack(id == "starter_pack_1" ? 0 : 1);
        }
        else if (id.StartsWith("mega_deal"))
        {
            data.data = id == "mega_deal_1" ? 0 : 1;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.MegaDealPopUp, data);
        }
        else if (id == "diamond_pack_combo" || id == "gold_pack_combo")
        {
            data.packId = id == "diamond_pack_combo" ? 4 : 3;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, data);
        }
        else if (slot >= 0)
        {
            // Cash packs: the coin and cash popup credits the amount when it shows.
            data.packId = 2;
            data.data = productCashValue[slot];
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, data);
        }
        ProgressManager.instance.SavePlayerDataLocal();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        isFestivalOffer = false;
        isStarterPack = false;
        Debug.Log("IAP purchase failed: " + (product == null ? "unknown product" : product.definition.id) + ", " + failureReason);
        PopupManager.popupData data = new PopupManager.popupData();
        data.isData = true;
        data.data = 25;
        data.msg = "Purchase failed.\nPlease try again later.";
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
    }

    /// <summary>
    /// Hands out the next item of a bought festival offer (SpclOfrCmb2) in its claim popup; each
    /// popup calls this again when it hides, until the list is empty. Pack items are removed from
    /// the list by the pack that awards them, coin, cash and XP items here.
    /// </summary>
    public void showTheFestivalProductOneByOne()
    {
        List<StoreScreen.StoreItemsData> items = ProgressManager.instance.data.storeData.SpclOfrCmb2;
        if (items.Count == 0)
        {
            isFestivalOffer = false;
            return;
        }
        StoreScreen.StoreItemsData item = items[0];
        PopupManager.popupData data = new PopupManager.popupData();
        data.isData = true;
        switch (item.ItmTyp)
        {
            case StoreScreen.RewardItemsList.locations:
            case StoreScreen.RewardItemsList.tables:
            case StoreScreen.RewardItemsList.paddles:
                data.IsNotGeneralStoreItem = true;
                data.StoreItemType = (int)item.ItmTyp - (int)StoreScreen.RewardItemsList.locations + 1;
                data.data = -1;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, data);
                break;
            case StoreScreen.RewardItemsList.BoostCard_Common:
            case StoreScreen.RewardItemsList.BoostCard_UnCommon:
            case StoreScreen.RewardItemsList.BoostCard_Rare:
            case StoreScreen.RewardItemsList.BoostCard_Legendary:
                data.IsNotGeneralStoreItem = true;
                data.StoreItemType = 4;
                data.data = -1;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, data);
                break;
            case StoreScreen.RewardItemsList.cashpacks:
            case StoreScreen.RewardItemsList.coinspacks:
            case StoreScreen.RewardItemsList.xppacks:
                items.RemoveAt(0);
                // packId 2 is cash, 1 coins and 0 XP in the coin and cash popup.
                data.packId = (int)StoreScreen.RewardItemsList.xppacks - (int)item.ItmTyp;
                data.data = item.ItmDtls.objectID;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, data);
                break;
            default:
                items.RemoveAt(0);
                showTheFestivalProductOneByOne();
                break;
        }
    }
}
