using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MatchTests
{
    // A serve, then swipes at a rally's pace.
    static readonly string[] Rally =
    {
        "swipe 540 300 540 1200", "wait 2.4", "swipe 540 300 540 1200", "wait 1.4",
        "swipe 540 300 540 1200", "wait 1.4", "swipe 540 300 540 1200", "wait 3",
    };

    // Long enough for a point to be shown and judged (2 s), too short for the opponent's next serve (2.6 s after that).
    const string Settle = "wait 2.5";

    static ScoreManager StartMatch()
    {
        Play.Start(Play.FirstRun);
        Play.Do(Play.ToTheMatch);
        return BallController.instance.scoreManagerScript;
    }

    static int Shown(string shown, string text) => int.Parse(Regex.Match(shown, Regex.Escape(text) + @": (\d+)").Groups[1].Value);

    [Fact]
    public void QuickMatchEndsOnTheResultScreenWithTheCountedScoreAndSavesTheRewards()
    {
        ScoreManager score = StartMatch();
        PlayerData data = ProgressManager.instance.data;
        int credits = data.playerCredits, xp = data.playerXP, claimedCoins = 0, claimedXp = 0;
        string shown = "";
        for (int i = 0; i < 40 && !shown.Contains("screen: ResultScreen"); i++)
        {
            shown = Play.Do(Rally);
            for (int claims = 0; claims < 5 && shown.Contains("popup: CoinXpAchievementPopUp"); claims++)   // achievements claimed on the way
            {
                Match reward = Regex.Match(shown, @"CoinXpAchievementPopUp/ValueTxt: (\d+) (XP|COINS)");
                if (reward.Groups[2].Value == "XP") claimedXp += int.Parse(reward.Groups[1].Value);
                else claimedCoins += int.Parse(reward.Groups[1].Value);
                shown = Play.Do("AchieveClaimXpCoinsPopUp.CloseButton");
            }
        }

        Assert.Contains("screen: ResultScreen", shown);
        int user = score.PScore.Single(), opponent = score.OScore.Single();
        Assert.True(System.Math.Max(user, opponent) >= 11 && System.Math.Abs(user - opponent) >= 2, user + "-" + opponent);
        Assert.Contains("ResultScreen/userSetText0: " + user, shown);
        Assert.Contains("ResultScreen/opponentSetText0: " + opponent, shown);
        Assert.Equal(credits + Shown(shown, "ResultScreen/coinsText") + claimedCoins, (int)data.playerCredits);
        Assert.Equal(xp + Shown(shown, "ResultScreen/XPtext") + claimedXp, (int)data.playerXP);

        Assert.Contains("MainScreen/playerCredits: " + data.playerCredits, Play.Do("ResultScreen.HomeButton"));
        ProgressManager.instance.LoadPlayerDataLocal();   // what the phone kept
        Assert.Equal((int)data.playerCredits, (int)ProgressManager.instance.data.playerCredits);
        Assert.Equal((int)data.playerXP, (int)ProgressManager.instance.data.playerXP);
    }

    [Fact]
    public void APointWonOrLostCountsOnItsSideAndTheServePassesEveryTwoPoints()
    {
        ScoreManager score = StartMatch();
        score.IncrementPlayerScore();
        Assert.Contains("Gameplay/PlayerScoreText: 1", Play.Do(Settle));
        Assert.Equal(2, score.ballController.gameStatus);   // the user still serves
        score.IncrementAIScore();
        string shown = Play.Do(Settle);
        Assert.Contains("Gameplay/AiScoreText: 1", shown);
        Assert.Equal((1, 1), (score.PlayerScore, score.AIScore));
        Assert.Equal(1, score.ballController.gameStatus);   // after two points the opponent serves
    }

    [Fact]
    public void ElevenPointsWithATwoPointLeadWinTheSetAndTheMatch()
    {
        ScoreManager score = StartMatch();
        score.PlayerScore = 10;
        score.AIScore = 9;
        score.IncrementPlayerScore();
        Play.Do(Settle);
        Assert.Equal((1, 0), (score.PlayerWonSets, score.AIWonSets));
        Assert.Equal((11, 9), (score.PScore.Single(), score.OScore.Single()));
        Assert.True(score.GameOver);
    }

    [Fact]
    public void FromTenAllOnePointIsOnlyAGamePointAndTwoWinTheSet()
    {
        ScoreManager score = StartMatch();
        score.PlayerScore = 10;
        score.AIScore = 10;
        score.IncrementPlayerScore();
        Play.Do(Settle);
        Assert.Equal((11, 10, 0), (score.PlayerScore, score.AIScore, score.PlayerWonSets));
        Play.Do("wait 0.7");   // the game point's message holds the next serve for a second
        score.IncrementPlayerScore();
        Play.Do(Settle);
        Assert.Equal(1, score.PlayerWonSets);
        Assert.Equal((12, 10), (score.PScore.Single(), score.OScore.Single()));
    }

    // Boost cards picked for a match: each category opens its card screen, a pick goes back to the categories, three go into the match.
    [Fact]
    public void BoostCardsPickedForAMatchGoThroughTheCategoryAndCardScreensIntoTheMatch()
    {
        Play.Start(Play.FirstRun);
        Play.Do(Play.ToTheMatch.Take(8).ToArray());   // up to the boost card popup
        Assert.Contains("BoostCardsScreen1/selectedBoostCardsCountDisplayText: (0 / 3)", Play.Do("AddBoostCardPopup.addBoostCard"));
        string shown = "";
        foreach ((string category, int id) in new[] { ("PointLead", 0), ("SpeedUp", 1), ("SpinAdOn", 2) })
        {
            Assert.Contains("BoostCardsScreen2/CardDescription0: ", Play.Do("BoostCardsCategory." + category + "Category"));
            int owned = ProgressManager.instance.data.boostCards.First(c => c.categoryID == id && c.countAvail > 0).subID;
            if (Play.Do("BoostCards.SubCardSelected " + owned, "wait 1").Contains("popup: PaymentStatusPopup")) Play.Do("PaymentScript.CloseButton");   // the card's daily deal offered
            shown = Play.Do("BoostCards.NextButton");
            if (category != "SpinAdOn") Assert.Contains("screen: BoostCardsScreen1", Play.Do("WarningMsg.YesButton"));
        }
        Assert.Contains("UserSelectedBoostCardsDisplayPopup/boostCardNameText2: SPIN ADD ON", shown);
        Assert.Contains("Gameplay/BoostCardNameText2: +10% SPIN", Play.Do("UserSelectedBoostCardsDisplayPopup.CloseButton", "wait 5"));   // the match's HUD
    }
    // The server's content turns interstitials on: going home from the second result shows one (the ad network's callbacks reach the
    // game's analytics), and the device log shows it with the match's analytics events.
    [Fact]
    public void AnInterstitialShowsBetweenMatchesAndTheLogShowsIt()
    {
        Play.Start(Play.FirstRun);
        System.IO.TextWriter console = System.Console.Out;
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try
        {
            for (int match = 0; match < 2; match++)
            {
                Assert.DoesNotContain("MoPub: ad shown: interstitial", log.ToString());
                Play.Do(Play.ToTheMatch);
                BallController.instance.scoreManagerScript.AIScore = 10;
                BallController.instance.scoreManagerScript.IncrementAIScore();   // lost
                Assert.Contains("screen: ResultScreen", Play.Do("wait 10"));
                Play.Do("ResultScreen.HomeButton", "wait 2");
            }
        }
        finally { System.Console.SetOut(console); }
        Assert.Contains("FirebaseAnalytics: event QP_Lost [QuickPlay, ", log.ToString());
        Assert.Contains("MoPub: ad shown: interstitial", log.ToString());
        Assert.Contains("FirebaseAnalytics: event InterstitialAds [Ad_Network_Interstitial_Actions, Mopub_Shown]", log.ToString());
    }

    [Fact]
    public void TheOpponentJudgesAWideReturnByWhereItsHandTookItsRacket()
    {
        ScoreManager score = StartMatch();
        Ball ball = BallController.instance.ballList[0];
        score.IncrementAIScore();
        Play.Do(Settle);
        score.IncrementAIScore();
        Play.Do(Settle);   // the opponent serves
        for (int i = 0; i < 60 && !(ball.ballLastHitBy == "Ai" && ball.transform.position.z < -0.9f); i++) Play.Do("wait 0.1");
        Play.Do("swipe 540 300 800 1200", "wait 0.5");   // returned to the far right of the opponent's side
        Assert.True(ball.transform.position.x > 0.6f);
        Play.Do("wait 0.5");
        Assert.InRange(ReplayData.instance.aiDistanceBetweenBallAndRacketCenterPoint, 0f, 0.35f);   // its racket came to the ball (hit or missed by the radius it drew)
    }

    [Fact]
    public void AfterAFirstThreeSetWinTheResultScreenShowsTheArcadeUnlockedTheEarnedBoostCardThenTheAchievements()
    {
        ScoreManager score = StartMatch();
        GameManager.instance.SetVal = 3;
        score.PlayerWonSets = 1;
        score.PlayerScore = 10;
        score.IncrementPlayerScore();
        Assert.Contains("<size=64><b>CONGRATULATIONS</b></size> You've <b>WON</b> THE GAME!", Play.Do(Settle, "wait 8"));
        Assert.Contains("ResultScreen/popupText: <b>CONGRATULATIONS</b> <size=45>You have unlocked <b>ARCADE!</b>", Play.Do("ResultScreen.tapToContinueBtn 0", "wait 5"));
        Assert.True(ResultScreen.instance.modesUnlockDisplayScript.tapToContinuebutton.interactable);   // once the locks have opened
        Assert.Contains("You have earned <b>A BOOST CARD!</b>", Play.Do("ModesUnlockDisplayScript.tapToContinue", "wait 3"));
        Assert.Equal(1, ProgressManager.instance.data.achievementData.isAchieved[96]);   // all three arcade modes unlocked
        Assert.Contains("popup: CoinXpAchievementPopUp", Play.Do("PackClaimPopup.CloseButton", "wait 3"));
        Assert.False(GameManager.Packinstance.isEarnedBoostCard);   // the next pack opens as a pack
    }

    // A match of one set of seven points costs 10 coins: the restart counts them off and plays the match again.
    [Fact]
    public void ARestartAfterAMatchWithAFeeUnderTwentyCoinsPlaysItAgain()
    {
        Play.Start(Play.FirstRun);
        Play.Do("MainScreen.QuickPlay", "LeagueScreen.PointsSelectButton 7");
        Assert.Equal(10, GameManager.instance.FeeAmountToPay);
        Play.Do(Play.ToTheMatch.Skip(1).ToArray());
        BallController.instance.scoreManagerScript.AIScore = 6;
        BallController.instance.scoreManagerScript.IncrementAIScore();   // lost
        Assert.Contains("screen: ResultScreen", Play.Do("wait 10"));
        string shown = Play.Do("ResultScreen.Restart", "wait 8");
        Assert.DoesNotContain("screen: ResultScreen", shown);
        Assert.Equal((0, 0), (BallController.instance.scoreManagerScript.PlayerScore, BallController.instance.scoreManagerScript.AIScore));
    }

    [Fact]
    public void TheResultScreensReplayButtonPlaysTheLastPointAndComesBack()
    {
        ScoreManager score = StartMatch();
        for (int i = 0; i < 10 && (ReplayData.instance.lastSwipedCurve.Count == 0 || BallController.instance.gameStatus == 3); i++) Play.Do(Rally);
        score.PlayerScore = 10;
        score.AIScore = 0;
        score.IncrementPlayerScore();
        Play.Do(Settle, "wait 8");
        Assert.DoesNotContain("screen: ResultScreen", Play.Do("ReplayData.ButtonClicked 1"));   // (1: the result screen after a win)
        Assert.True(ReplayData.instance.isReplay);
        for (int i = 0; i < 30 && ReplayData.instance.isReplay; i++) Play.Do("wait 1");
        Assert.Contains("screen: ResultScreen", Play.Do("wait 2"));
    }
}
