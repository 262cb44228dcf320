// The main menu's economy: the store, real-money purchases (billing answers unpaid unless a test pays), buying with coins and
// cash, packs, the spin wheel, the daily bonus, offers, free rewards and boost cards.
using System.Linq;
using System.Reflection;
using StubHost;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    static PlayerData Data => ProgressManager.instance.data;

    // Everything a pack or a prize can grant: pieces of locations, tables and paddle designs, unlocked items, boost cards.
    static int Owned() =>
        Data.locationProgress.Sum(p => p.progress) + Data.tableProgress.Sum(p => p.progress) + Data.PaddleDesignProgress.Sum(p => p.progress)
        + Data.locationsUnlocked.Count + Data.tablesUnlocked.Count + Data.PaddleShapesUnlocked.Count + Data.PaddleMaterialsUnlocked.Count
        + Data.PaddleStickersUnlocked.Count + Data.boostCards.Sum(c => c.countAvail);

    static string Pack(string setting, int part) => setting.Split('|')[part];

    [Fact]
    public void StoreOpensOnTheCoinsAndCashTabsWithTheBalances()
    {
        Play.Start(Play.FirstRun);
        int credits = (int)Data.playerCredits;
        string coins = Play.Do("MainScreen.Coins");
        Assert.Contains("screen: StoreScreen", coins);
        Assert.Contains("StoreScreen/notifyText: Stock up on coins!", coins);
        Assert.Contains("StoreScreen/coinsAvailText: " + credits, coins);
        Assert.Contains("StoreScreen/cashAvailText: 500", coins);
        Assert.Contains("StoreScreen/shopCoinsPack1_Value: " + Pack(CONTROLLER.STORE_SHOP_COINSPACK_1, 1), coins);
        Assert.Contains("StoreScreen/notifyText: Cash unlocks items instantly!", Play.Do("StoreScreen.addCoinsNCash False"));
    }

    [Fact]
    public void RealMoneyPurchaseAnswersUnpaidAndChangesNoBalance()
    {
        Play.Start(Play.FirstRun);
        int credits = (int)Data.playerCredits;
        string shown = Play.Do("MainScreen.Cash", "IAPHandler.purchaseTheCash cashpack_1");
        Assert.Contains("popup: WarningPopUp", shown);
        Assert.Contains("Purchase failed. Please try again later.", shown);
        Assert.Equal((credits, 500), ((int)Data.playerCredits, (int)Data.playerCash));
    }

    [Fact]
    public void PaidCashPackCreditsItsCash()
    {
        Play.Start(Play.FirstRun);
        Play.Do("MainScreen.Cash");
        PurchasingStandIn.CompleteNextPurchaseForTest("cashpack_2");
        int pays = IAPHandler.instance.productCashValue[1];
        string shown = Play.Do("IAPHandler.purchaseTheCash cashpack_2");
        Assert.Contains("CoinXpAchievementPopUp/ValueTxt: " + pays + " CASH", shown);
        Assert.Equal(500 + pays, (int)Data.playerCash);
    }

    [Fact]
    public void CoinPackBoughtWithCashDeductsThePriceAndCreditsTheCoins()
    {
        Play.Start(Play.FirstRun);
        int credits = (int)Data.playerCredits, coins = int.Parse(Pack(CONTROLLER.STORE_SHOP_COINSPACK_1, 0)), price = int.Parse(Pack(CONTROLLER.STORE_SHOP_COINSPACK_1, 1));
        Assert.Contains("Want to get this PACK with " + price + " cash?", Play.Do("MainScreen.Coins", "StoreScreen.PurchaseCoins 1"));
        Assert.Contains("CoinXpAchievementPopUp/ValueTxt: " + coins + " COINS", Play.Do("PaymentScript.PaymentStatus True"));
        Assert.Equal((credits + coins, 500 - price), ((int)Data.playerCredits, (int)Data.playerCash));
    }

    [Fact]
    public void TooLittleCashShowsTheInsufficientCashErrorAndChangesNothing()
    {
        Play.Start(Play.FirstRun);
        int credits = (int)Data.playerCredits;
        Data.playerCash = 5;
        string shown = Play.Do("MainScreen.Coins", "StoreScreen.PurchaseCoins 1");
        Assert.Contains("popup: ErrorPopup", shown);
        Assert.Contains("INSUFFICIENT CASH", shown);
        Assert.DoesNotContain("popup: PaymentStatusPopup", shown);
        Assert.Equal((credits, 5), ((int)Data.playerCredits, (int)Data.playerCash));
    }

    // The location deal offered on the location screen is priced in cash: paying it with too little cash shows the cash error.
    [Fact]
    public void LocationDealWithTooLittleCashShowsTheCashErrorAndChangesNothing()
    {
        Play.Start(Play.FirstRun);
        int credits = (int)Data.playerCredits, cash = Data.storeData.DlyDls[0].prchsAmt - 1;
        Data.playerCash = cash;
        string shown = Play.Do("MainScreen.QuickPlay", "LeagueScreen.DoneButton", "wait 3", "LocationSelectionScreen.OfferButtonNext", "PaymentScript.PaymentStatus True");
        Assert.Contains("INSUFFICIENT CASH", shown);
        Assert.Equal((credits, cash), ((int)Data.playerCredits, (int)Data.playerCash));
    }

    // Daily deals from slot 3 on are boost cards paid in coins; a bought deal can't be bought again that day.
    [Fact]
    public void DailyDealIsPaidInCoinsGrantsItsCardsAndSellsOnce()
    {
        Play.Start(Play.FirstRun);
        Play.Do("MainScreen.Store");
        int credits = (int)Data.playerCredits, price = Data.storeData.DlyDls[3].prchsAmt, cards = Data.boostCards.Sum(c => c.countAvail);
        Assert.Contains("You have purchased <b>DAILY DEAL</b>", Play.Do("StoreScreen.BuyDailyDeal 3"));
        Assert.Equal(credits - price, (int)Data.playerCredits);
        Assert.True(Data.boostCards.Sum(c => c.countAvail) > cards);
        Assert.Equal(StoreScreen.RewardItemsList.purchased, Data.storeData.DlyDls[3].ItmTyp);
        Assert.Contains("You've purchased this deal!", Play.Do("StoreScreen.BuyDailyDeal 3"));
        Assert.Equal(credits - price, (int)Data.playerCredits);
    }

    [Fact]
    public void StorePackIsPaidInCashAndOpensWithItsCards()
    {
        Play.Start(Play.FirstRun);
        int owned = Owned(), price = int.Parse(CONTROLLER.STORE_PACKS_STEEL);
        Assert.Contains("Want to get this PACK with " + price + " cash?", Play.Do("MainScreen.Store", "StoreScreen.BuyPack 0"));
        string shown = Play.Do("PaymentScript.PaymentStatus True");
        Assert.Contains("popup: PackClaim", shown);
        Assert.Contains("You have unlocked <b>STEEL PACK!</b>", shown);
        Assert.Equal(500 - price, (int)Data.playerCash);
        Assert.True(Owned() > owned);
    }

    // A won match of three sets earns a pack for a slot; the pack screen lists it. The first tap on the slot starts its timer,
    // the next offers coins (too few here) or a video to open it now.
    [Fact]
    public void WonMatchPutsItsPackInASlotThatOpensAfterItsVideo()
    {
        Play.Start(Play.FirstRun);
        Play.Do("MainScreen.QuickPlay", "LeagueScreen.SetsSelectButton 3");
        Play.Do(Play.ToTheMatch.Skip(1).ToArray());
        Play.Do("ScoreManager.FinishSet True", "wait 5", "ScoreManager.FinishSet True", "wait 8", "ResultScreen.tapToContinueBtn 0", "wait 3",
                "ModesUnlockDisplayScript.tapToContinue", "wait 3");
        Assert.DoesNotContain("popup: PackClaim", Play.Do("PackClaimPopup.CloseButton"));   // the boost card that the win earned
        string listed = Play.Do("ResultScreen.HomeButton", "wait 4", "MainScreen.Packs");
        Assert.Contains("SLOTS FILLED - 1 / 5", listed);
        Assert.Contains("PackUnlockScreen/textList0: BRONZE", listed);   // drawn by a beginner's weights
        int owned = Owned(), credits = (int)Data.playerCredits;
        Assert.Contains("PackUnlockScreen/textList3: 02h:59m", Play.Do("Pack.UnlockPack 0"));   // its timer counts down on its button
        string offer = Play.Do("Pack.UnlockPack 0");
        Assert.Contains("UnlockPack/VideosRemainingText: WATCH 1 VIDEO TO OPEN PACK", offer);
        Assert.Contains("UnlockPack/useCoinsBtnText: UNAVAILABLE", offer);
        Play.Do("UnlockPackPopup.PayCoinsToUnlockNow");
        Assert.Equal((credits, 1), ((int)Data.playerCredits, Data.packData.Count));
        int cards = Data.boostCards.Sum(c => c.countAvail);
        Assert.Contains("You have unlocked <b>BRONZE PACK!</b>", Play.Do("UnlockPackPopup.WatchVideosToUnlockNow"));
        Assert.True(Data.boostCards.Sum(c => c.countAvail) >= cards + 2);   // the two boost cards that every such pack holds
        Assert.True(Owned() > owned);
        ProgressManager.instance.LoadPlayerDataLocal();   // what the phone kept
        Assert.Empty(Data.packData);
        Assert.True(Owned() > owned);
    }

    [Fact]
    public void SpinOfTheWheelGrantsItsPrize()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("SpinWheel/SpinsRemainingText: 3 SPINS REMAINING TODAY", Play.Do("MainScreen.SpinWheelNext", "wait 2"));
        int target = (int)typeof(SpinWheelScript).GetField("targetCurrentIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SpinWheelScript.instance);
        StoreScreen.StoreItemsData prize = Data.storeData.CrntSpnItms[target];   // where the wheel will stop
        int owned = Owned(), credits = (int)Data.playerCredits;
        string shown = Play.Do("SpinWheelScript.SpinButton", "wait 10");
        if (target != 11 && target != 12) shown = Play.Do("SpinWheelScript.SpinButton");   // claimed by the player (the last two by themselves)
        Assert.Equal(1, Data.storeData.SpndCnt);
        if (prize.ItmTyp == StoreScreen.RewardItemsList.coinspacks) Assert.Equal(credits + prize.ItmDtls.objectID, (int)Data.playerCredits);
        else if (prize.ItmTyp == StoreScreen.RewardItemsList.cashpacks) Assert.Equal(500 + prize.ItmDtls.objectID, (int)Data.playerCash);
        else if (prize.ItmTyp == StoreScreen.RewardItemsList.ExtraSpin) Assert.True(Data.storeData.hasFreSpn);
        else if (prize.ItmTyp == StoreScreen.RewardItemsList.premiumPaddles) Assert.Contains("popup: PremiumPaddlesPurchasedPopup", shown);
        else if (prize.ItmTyp != StoreScreen.RewardItemsList.BetterLuckNextTime)
        {
            Assert.Contains("popup: PackClaim", shown);
            Assert.True(Owned() > owned);
        }
    }

    // With the day's three spins spent the wheel refuses a tap: no video plays and no spin is armed.
    [Fact]
    public void WheelWithNoSpinsLeftRefuses()
    {
        Play.Start(Play.FirstRun);
        Data.storeData.SpndCnt = 3;
        Data.storeData.lstFreSpnTm = System.Convert.ToString(GameManager.instance.local_CurrentTime());
        string shown = Play.Do("MainScreen.SpinWheelNext", "wait 2");
        Assert.Contains("SpinWheel/SpinsRemainingText: NO SPINS REMAINING TODAY", shown);
        Assert.Contains("You've used all 3 spins for the day. Next free spin in 23h", Play.Do("SpinWheelScript.SpinButton", "wait 3"));
        Assert.False(Data.storeData.IsSpnActvd);
    }

    // The main screen's daily-bonus timer (a GlobalTimer on the DailyBonus session) awards the day's first login its coins, once:
    // the game started again the same day opens the main screen with no bonus.
    [Fact]
    public void DailyBonusAwardsTheDaysCoinsOnce()
    {
        Play.Start(Play.FirstRun);   // the first login's bonus (StartTests)
        int credits = (int)Data.playerCredits;
        Loop.Broadcast("OnApplicationPause", true);
        Loop.Reset();
        Program.Start();
        string shown = Play.Do("SplashScreenScript.loadTheNextScene", "wait 5");   // the main screen, and time for a bonus
        Assert.Contains("screen: MainScreen", shown);
        Assert.DoesNotContain("popup:", shown);
        Assert.Equal(credits, (int)Data.playerCredits);
    }

    [Fact]
    public void FreeRewardVideoPlaysToItsEndAndCreditsCoins()
    {
        Play.Start(Play.FirstRun);
        int credits = (int)Data.playerCredits;
        string shown = Play.Do("MainScreen.FreeRewards");
        Assert.Contains("You have received <b>FREE REWARD</b>", shown);
        Assert.Contains("CoinXpAchievementPopUp/ValueTxt: 250 COINS", shown);
        Assert.Equal(credits + 250, (int)Data.playerCredits);
    }

    // The store's remove-ads button shows its offer, and a paid mega deal shows what was bought.
    [Fact]
    public void OfferShowsAndAPaidMegaDealShowsWhatWasBought()
    {
        Play.Start(Play.FirstRun);
        Play.Do("MainScreen.Store");
        StoreScreen.instance.RemoveAdsPack2Button.onClick.Invoke();
        Assert.Contains("popup: OffersDisplayPopup", Play.Do("wait 1"));
        PurchasingStandIn.CompleteNextPurchaseForTest("mega_deal_1");
        Assert.Contains("popup: MegaDealPopUp", Play.Do("IAPHandler.BuySpecialOfferComboPack2 mega_deal_1"));
    }

    [Fact]
    public void BoostCardsBoughtWithCashAreGranted()
    {
        Play.Start(Play.FirstRun);
        int cards = Data.boostCards.Sum(c => c.countAvail);
        Play.Do("ScreenManager.DisplayScreen BoostCardsScreen1");
        Assert.Contains("screen: BoostCardsScreen2", Play.Do("BoostCardsCategory.PointLeadCategory"));
        string shown = Play.Do("BoostCards.buyBoostCards");
        Assert.Contains("popup: PackClaim", shown);
        Assert.Contains("BOOST CARDS!", shown);
        Assert.True((int)Data.playerCash < 500);
        Assert.True(Data.boostCards.Sum(c => c.countAvail) > cards);
    }
}
