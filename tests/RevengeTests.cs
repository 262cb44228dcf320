// The revenge job: the opponents come from the RevengeMatchData table, where each player who opens the revenge screen is listed;
// a match sent from the result screen lands in the RevengeMatchLogs table under the opponent, who sees it among their logs.
using System.Linq;
using Newtonsoft.Json.Linq;
using StubHost;
using Xunit;

public class RevengeTests
{
    static JObject Table(string name)
    {
        lock (ServerData.Lock) return (JObject)ServerData.Section("dynamodb", name).DeepClone();
    }

    [Fact]
    public void APlayerAloneOnTheServerIsListedButSeesNoOpponent()
    {
        Play.Start("SplashScreenScript.loadTheNextScene", "wait 3");
        Play.Do(Play.Register("Annie", "ann@mail.example", "secret1"));
        string shown = Play.Do("AchieveClaimXpCoinsPopUp.CloseButton", "MainScreen.Revenge", "wait 2");
        Assert.Contains("screen: RevengeScreen", shown);
        Assert.DoesNotContain("OPPplayerName", shown);
        Assert.Equal("Annie", (string)Table("RevengeMatchData")[ProgressManager.instance.data.playerID]["PlayerName"]);
    }

    // B picks A among the random opponents, loses the match and sends it from the result screen (a loss: a revenge);
    // A signs in again and sees it, and accepting it opens the revenge match.
    [Fact]
    public void AMatchSentToAnOpponentIsSeenByThemAtTheirNextVisit()
    {
        Play.Start("SplashScreenScript.loadTheNextScene", "wait 3");
        Play.Do(Play.Register("Annie", "ann@mail.example", "secret1"));
        Play.Do("AchieveClaimXpCoinsPopUp.CloseButton", "MainScreen.Revenge", "wait 2", "RevengeMatchScreen.BackButton");
        Play.Do(Play.LogOut);
        Play.Do(Play.Register("Bob", "bob@mail.example", "secret1"));
        Assert.Contains("RevengeScreen/OPPplayerName: ANNIE", Play.Do("AchieveClaimXpCoinsPopUp.CloseButton", "MainScreen.Revenge", "wait 2"));
        Assert.Contains("LeagueScreen/opponentName: ANNIE", Play.Do("ChallengeItem.OnClick", "RevengeMatchScreen.nextBtn"));
        Play.Do("LeagueScreen.DoneButton", "wait 3", "LocationSelectionScreen.ContinueButton", "TableSelectionScreen.ContinueButton",
                "PaddleConfiguratorScreen.ContinueButton", "wait 5");
        ScoreManager score = BallController.instance.scoreManagerScript;
        score.AIScore = 10;
        score.IncrementAIScore();   // Bob loses the match
        string result = Play.Do("wait 10");
        Assert.Contains("ResultScreen/revengeRChallengeText: SEND REVENGE MATCH", result);
        Assert.DoesNotContain("YOU'VE SENT A", result);
        Assert.Contains("ResultScreen/screenTitleText: YOU'VE SENT A <b>REVENGE</b> MATCH", Play.Do("ResultScreen.sendRevengeRChallengeBtn"));
        Play.Do("ResultScreen.HomeButton", "wait 2");
        JObject sent = (JObject)Table("RevengeMatchLogs").Properties().Single().Value;
        Assert.Equal(("Bob", 2), ((string)sent["PlayerName"], (int)sent["mType"]));
        Play.Do(Play.LogOut);
        Play.Do("LoginScreenScript.EmailLoginButton", "type UserRegistrationScript.CustomLoginEmailText ann@mail.example",
                "type UserRegistrationScript.CustomLoginPasswordText secret1", "UserLoginPopup.SignIn", "wait 10");
        Assert.Equal((string)sent["PlayerID"], ProgressManager.instance.data.playerID);
        Assert.Contains("RevengeScreen/msg: Bob has sent a Revenge match", Play.Do("MainScreen.Revenge", "wait 2"));
        Assert.Contains("LeagueScreen/GameModeText: REVENGE", Play.Do("LogsItem.OnClickOfAcceptRevengeButton"));
        // Annie wins the revenge; the next-match button opens the menu scene on the revenge screen, which loads its lists.
        Play.Do("LeagueScreen.DoneButton", "wait 3", "LocationSelectionScreen.ContinueButton", "TableSelectionScreen.ContinueButton",
                "PaddleConfiguratorScreen.ContinueButton", "wait 5");
        score = BallController.instance.scoreManagerScript;
        score.PlayerScore = 10;
        score.IncrementPlayerScore();
        Play.Do("wait 10");
        int logged = Loop.Errors.Count;
        string next = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 8");
        Assert.Contains("RevengeScreen/OPPplayerName: BOB", next);
        Assert.False(GameManager.Screeninstance.loadingScreen.activeSelf);
        Assert.Equal(logged, Loop.Errors.Count);
    }
}
