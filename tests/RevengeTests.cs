// The revenge job: the opponents come from the RevengeMatchData table, where each player who opens the revenge screen is listed;
// a match sent from the result screen lands in the RevengeMatchLogs table under the opponent, who sees it among their logs.
using System.Linq;
using Newtonsoft.Json.Linq;
using StubHost;
using Xunit;

public class RevengeTests
{
    static string[] Register(string name, string email) => new[]
    {
        "LoginScreenScript.EmailLoginButton", "UserLoginPopup.Register", "type UserRegistrationScript.username " + name,
        "type UserRegistrationScript.email " + email, "type UserRegistrationScript.confirmEmail " + email,
        "type UserRegistrationScript.password secret1", "type UserRegistrationPopUp.privacyToggle true", "UserRegistrationPopUp.Submit", "wait 10",
        "AchieveClaimXpCoinsPopUp.CloseButton",
    };

    static readonly string[] LogOut = { "MainScreen.PlayerProfile", "PlayerProfilePopUp.LogoutButton", "WarningMsg.YesButton", "wait 2" };

    static JObject Table(string name)
    {
        lock (ServerData.Lock) return (JObject)ServerData.Section("dynamodb", name).DeepClone();
    }

    [Fact]
    public void APlayerAloneOnTheServerIsListedButSeesNoOpponent()
    {
        Play.Start("SplashScreenScript.loadTheNextScene", "wait 3");
        Play.Do(Register("Annie", "ann@mail.example"));
        string shown = Play.Do("MainScreen.Revenge", "wait 2");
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
        Play.Do(Register("Annie", "ann@mail.example"));
        Play.Do("MainScreen.Revenge", "wait 2", "RevengeMatchScreen.BackButton");
        Play.Do(LogOut);
        Play.Do(Register("Bob", "bob@mail.example"));
        Assert.Contains("RevengeScreen/OPPplayerName: ANNIE", Play.Do("MainScreen.Revenge", "wait 2"));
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
        Play.Do(LogOut);
        Play.Do("LoginScreenScript.EmailLoginButton", "type UserRegistrationScript.CustomLoginEmailText ann@mail.example",
                "type UserRegistrationScript.CustomLoginPasswordText secret1", "UserLoginPopup.SignIn", "wait 10");
        Assert.Equal((string)sent["PlayerID"], ProgressManager.instance.data.playerID);
        Assert.Contains("RevengeScreen/msg: Bob has sent a Revenge match", Play.Do("MainScreen.Revenge", "wait 2"));
        Assert.Contains("LeagueScreen/GameModeText: REVENGE", Play.Do("LogsItem.OnClickOfAcceptRevengeButton"));
    }
}
