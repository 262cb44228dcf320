// The player-account jobs: signing in (e-mail, Facebook, Google, guest), the profile, the leaderboard, achievements, settings.
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using StubHost;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Commands that take a freshly started game from the splash screen to the login screen: the
    /// scene load, then a wait of 3 before the next command runs.
    /// </summary>
    static readonly string[] ToLogin = { "SplashScreenScript.loadTheNextScene", "wait 3" };

    /// <summary>
    /// Opens the e-mail login popup, types the address and password into their fields, presses Sign
    /// In and waits 10. The same list serves successful and refused logins; callers judge the
    /// outcome from the text that Play.Do returns.
    /// </summary>
    static string[] SignIn(string email, string password) => new[]
    {
        "LoginScreenScript.EmailLoginButton", "type UserRegistrationScript.CustomLoginEmailText " + email,
        "type UserRegistrationScript.CustomLoginPasswordText " + password, "UserLoginPopup.SignIn", "wait 10",
    };

    // A new account's first login of the day opens the main screen under the daily bonus, which the player closes.
    const string CloseBonus = "AchieveClaimXpCoinsPopUp.CloseButton";
    /// <summary>
    /// LINQ's Append builds a new sequence, so the caller's command array is left unchanged. Use
    /// this only where a fresh account's first login shows the bonus popup; elsewhere the extra
    /// close command has nothing to press.
    /// </summary>
    static string[] ThenCloseBonus(string[] commands) => commands.Append(CloseBonus).ToArray();

    // A social sign-in as the stand-in's user, then the registration popup that it opens, sent with the name it filled in.
    static string SocialSignIn(string setting, string user, string button)
    {
        Environment.SetEnvironmentVariable(setting, user);
        try { return Play.Do(button, "wait 5", "type FBGLUserRegistrationPopUp.privacyToggle true", "FBGLUserRegistrationPopUp.Submit", "wait 10"); }
        finally { Environment.SetEnvironmentVariable(setting, null); }
    }

    static JObject Profiles()
    {
        // The deep copy is taken under ServerData.Lock, so assertions read a snapshot that the
        // running game cannot change afterwards. The tests index it by the lowercase e-mail
        // address.
        lock (ServerData.Lock) return (JObject)ServerData.Section("dynamodb", "PlayerProfile").DeepClone();
    }

    [Fact]
    public void EmailRegistrationThenLogoutAndLoginFindsTheSameProfile()
    {
        Play.Start(ToLogin);
        // The address is typed with capitals but is looked up below by its lowercase form, and the
        // main screen shows the name in capitals.
        Assert.Contains("MainScreen/playerName: ANNIE", Play.Do(ThenCloseBonus(Play.Register("Annie", "Ann@Mail.example", "secret1"))));
        // Kept so the login after the logout can be checked against the same player rather than a
        // newly made one.
        string id = ProgressManager.instance.data.playerID;
        Assert.Equal(id, (string)Profiles()["ann@mail.example"]["PlayerID"]);
        Assert.Contains("screen: LoginScreen", Play.Do(Play.LogOut));
        // This signs in with the lowercase address the profile is stored under.
        string shown = Play.Do(SignIn("ann@mail.example", "secret1"));
        Assert.Contains("screen: MainScreen", shown);
        Assert.Contains("MainScreen/playerName: ANNIE", shown);
        Assert.Equal(id, ProgressManager.instance.data.playerID);
    }

    [Fact]
    public void AWrongPasswordIsRefusedWithTheGamesMessage()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Play.Do(Play.LogOut);
        string shown = Play.Do(SignIn("ann@mail.example", "secret2"));
        Assert.Contains("screen: LoginScreen", shown);
        Assert.Contains("ErrorPopupForCustomLogin/Message: Invalid Password.", shown);
        // Closing the error returns the player to the login popup rather than the bare login
        // screen.
        Assert.Contains("popup: UserLoginPopUp", Play.Do("ErrorPopUpForCustomLogin.CloseButton"));
    }

    [Fact]
    public void AnUnknownEmailIsToldToRegister()
    {
        Play.Start(ToLogin);
        // Nothing is registered first, so the profile table is empty when the address is looked
        // up.
        Assert.Contains("ErrorPopupForCustomLogin/Message: No record found. Please register.", Play.Do(SignIn("bob@mail.example", "secret1")));
    }

    [Fact]
    public void RegistrationRefusesAnInvalidEmailAndATakenOne()
    {
        Play.Start(ToLogin);
        // "ann@mail" has no dot after the @ and is refused. Both popups are then closed so the
        // valid registration starts clean.
        Assert.Contains("UniqueUserNameErrorPopUp/Message: Please enter a valid email id.", Play.Do(Play.Register("Annie", "ann@mail", "secret1")));
        Play.Do("UniqueNameErrorPopUp.CloseButton", "UserRegistrationPopUp.CloseButton");
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Play.Do(Play.LogOut);
        // The same address is offered again after a logout, under another name and password.
        string shown = Play.Do(Play.Register("Bob", "ann@mail.example", "secret2"));
        Assert.Contains("UniqueUserNameErrorPopUp/Message: Please enter an unique Email ID.", shown);
        // The first name is still stored, so the refused registration wrote nothing over it.
        Assert.Equal("Annie", (string)Profiles()["ann@mail.example"]["Username"]);
    }

    [Fact]
    public void ANameOfTwoLettersIsRefused()
    {
        Play.Start(ToLogin);
        Assert.Contains("UniqueUserNameErrorPopUp/Message: User name must contain minimum 3 characters and maximum 10 characters.",
            Play.Do(Play.Register("An", "ann@mail.example", "secret1")));
        // A refused name leaves the profile table empty.
        Assert.Empty(Profiles());
    }

    [Fact]
    public void ForgottenPasswordMailsOnlyARegisteredPlayer()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Play.Do(Play.LogOut);
        // The address typed first is not registered, so the next step must show the error rather
        // than send mail.
        Play.Do("LoginScreenScript.EmailLoginButton", "UserLoginPopup.ForgotPass", "type UserForgotPasswordPopup.EmailID bob@mail.example");
        Assert.Contains("UserForgotPasswordPopUp/ErrorText: No records found for the email you have entered!", Play.Do("UserForgotPasswordPopup.ForgotPasswordNext"));
        Assert.Contains("popup: ForgotPasswordSuccessPopUp",
            Play.Do("type UserForgotPasswordPopup.EmailID ann@mail.example", "UserForgotPasswordPopup.ForgotPasswordNext", "wait 2"));
        // The backend section's mail list must hold a forgot-password entry addressed to the
        // registered player.
        lock (ServerData.Lock)
            Assert.Contains(ServerData.Section("backend")["mail"], m => (string)m["kind"] == "forgotpassword" && (string)m["to"] == "ann@mail.example");
    }

    [Fact]
    public void FacebookLoginRegistersTheStandInUserUnderTheirName()
    {
        Play.Start(ToLogin);
        // The value holds an id, a comma, then a display name. The assertion shows that the popup
        // offers only the first word, "Ann".
        Environment.SetEnvironmentVariable("FB_STANDIN_USER", "1001,Ann Lee");
        try { Assert.Contains("FBGLRegistrationPopup/Username: Ann", Play.Do("LoginScreenScript.FBLoginButton", "wait 5")); }
        finally { Environment.SetEnvironmentVariable("FB_STANDIN_USER", null); }
        string shown = Play.Do("type FBGLUserRegistrationPopUp.privacyToggle true", "FBGLUserRegistrationPopUp.Submit", "wait 10", CloseBonus);
        Assert.Contains("screen: MainScreen", shown);
        Assert.Contains("MainScreen/playerName: ANN", shown);
        // The tests assert these login types: 1 after Facebook, 2 after Google, and 3 once a guest
        // registers by e-mail.
        Assert.Equal(1, ProgressManager.instance.data.LoginType);
    }

    [Fact]
    public void AFacebookPlayerWhoLogsInAgainCanLogOut()
    {
        Play.Start(ToLogin);
        SocialSignIn("FB_STANDIN_USER", "1001,Hugo", "LoginScreenScript.FBLoginButton");
        Play.Do(CloseBonus);
        Play.Do(Play.LogOut);
        // SocialSignIn cleared the variable, so it is set again for the second login, which shows
        // no registration popup this time.
        Environment.SetEnvironmentVariable("FB_STANDIN_USER", "1001,Hugo");
        // A signed-in player's profile offers LOG OUT, where a guest's offers SIGN IN.
        try { Assert.Contains("PlayerProfilePopUp(Clone)/LogOutButtonText: LOG OUT", Play.Do("LoginScreenScript.FBLoginButton", "wait 10", "MainScreen.PlayerProfile", "wait 5")); }
        finally { Environment.SetEnvironmentVariable("FB_STANDIN_USER", null); }
    }

    [Fact]
    public void ARenamedFacebookPlayerSignsInUnderTheNewName()
    {
        Play.Start(ToLogin);
        SocialSignIn("FB_STANDIN_USER", "1001,Hugo", "LoginScreenScript.FBLoginButton");
        // The new name is typed into the social registration popup's username field, then
        // submitted with privacy ticked; Escape closes the profile afterwards.
        Play.Do(CloseBonus, "MainScreen.PlayerProfile", "PlayerProfilePopUp.editProfile", "type UserRegistrationScript.FBGLUsername Hugh",
            "type FBGLUserRegistrationPopUp.privacyToggle true", "FBGLUserRegistrationPopUp.Submit", "wait 5", "key Escape");
        Play.Do(Play.LogOut);
        Environment.SetEnvironmentVariable("FB_STANDIN_USER", "1001,Hugo");
        try { Assert.Contains("MainScreen/playerName: HUGH", Play.Do("LoginScreenScript.FBLoginButton", "wait 10")); }
        finally { Environment.SetEnvironmentVariable("FB_STANDIN_USER", null); }
        Assert.Empty(Loop.Errors);
    }

    // The phone is wiped but for the server's data, and the game starts again on it.
    static void Reinstall()
    {
        // The pause is broadcast before the deletion, so anything the game writes on pausing is
        // wiped too. GetFiles lists only the folder's top level, so subfolders stay.
        Loop.Broadcast("OnApplicationPause", true);
        foreach (string file in Directory.GetFiles(Paths.PersistentDataPath).Where(f => Path.GetFileName(f) != ServerData.FileName)) File.Delete(file);
        // The loop is reset and the program started again, as on a fresh install, then the splash
        // screen is left for the login screen.
        Loop.Reset();
        Program.Start();
        Play.Do(ToLogin);
    }

    [Fact]
    public void AFacebookPlayerGetsTheirAchievementsBackAfterAReinstall()
    {
        Play.Start(ToLogin);
        SocialSignIn("FB_STANDIN_USER", "1001,Hugo", "LoginScreenScript.FBLoginButton");
        Play.Do(CloseBonus);
        // The achievement is marked directly. PutPlayerData then CallUpdatePlayerDataInServer
        // stand for the game's save, and the wait lets the update reach the server data before the
        // local files are wiped.
        ProgressManager.instance.data.achievementData.isAchieved[1] = 1;   // (as a first quick match completes it)
        DynamoDBInitializerScript.instance.PutPlayerData();
        DynamoDBInitializerScript.instance.CallUpdatePlayerDataInServer();
        Play.Do("wait 3");
        Reinstall();
        Environment.SetEnvironmentVariable("FB_STANDIN_USER", "1001,Hugo");
        try { Assert.Contains("MainScreen/playerName: HUGO", Play.Do("LoginScreenScript.FBLoginButton", "wait 10")); }
        finally { Environment.SetEnvironmentVariable("FB_STANDIN_USER", null); }
        // The flag can only have come back from the server copy, since every local file except the
        // server's was deleted.
        Assert.Equal(1, ProgressManager.instance.data.achievementData.isAchieved[1]);
    }

    // A returning player's achievements on this phone and on the server (as another phone synced them) conflict: the game
    // merges them, played locations included, and resolves the dataset with the union, which the next save sends.
    [Fact]
    public void AReturningPlayersAchievementsMergeWithTheServersCopy()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Play.Do(Play.LogOut);
        Play.Do(SignIn("ann@mail.example", "secret1"));
        // The player's identity is looked up in the backend's developer identities by player ID,
        // from a deep copy of the server data.
        string identity = (string)Server()["backend"]["developeridentities"][ProgressManager.instance.data.playerID];
        // The record is edited under the lock so the game cannot write to the section mid-edit.
        // Field v holds the dataset as a JSON string, so it is parsed, changed and written back as
        // text.
        lock (ServerData.Lock)
        {
            JObject record = (JObject)ServerData.Section("cognito", "datasets", identity, "achievementDataCognito")["AchievementData"];
            JObject other = JObject.Parse((string)record["v"]);
            other["AchievementData"]["lctnDtls"] = new JArray(new JObject { ["LocationIndex"] = 5 });
            record["v"] = other.ToString();
            // The server's location list is replaced with location 5, and n is raised by one
            // beside the new v, as another phone's write would do.
            record["n"] = (long)record["n"] + 1;
        }
        // The phone's own copy gains location 3, so the two sides differ.
        ProgressManager.instance.data.achievementData.lctnDtls.Add(new ProgressManager.PlayedLocationDetails { LocationIndex = 3 });   // (as a match's result adds it)
        DynamoDBInitializerScript.instance.PutPlayerData();
        DynamoDBInitializerScript.instance.CallUpdatePlayerDataInServer();
        Play.Do("wait 3");
        // After the sync, the phone holds the union, 3 and 5. The values are sorted so the merge
        // order does not matter.
        Assert.Equal(new[] { 3, 5 }, ProgressManager.instance.data.achievementData.lctnDtls.Select(l => l.LocationIndex).OrderBy(l => l));
        DynamoDBInitializerScript.instance.CallUpdatePlayerDataInServer();   // the next save sends the resolved record
        Play.Do("wait 3");
        string resolved = (string)Server()["cognito"]["datasets"][identity]["achievementDataCognito"]["AchievementData"]["v"];
        // The server's record now holds the same union, sent by the second update.
        Assert.Equal(new[] { 3, 5 }, JObject.Parse(resolved)["AchievementData"]["lctnDtls"].Select(l => (int)l["LocationIndex"]).OrderBy(l => l));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void AnEmailPlayersProgressSyncsUnderTheirOwnIdentity()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Assert.Empty(Loop.Errors);
        string identity = (string)Server()["backend"]["developeridentities"][ProgressManager.instance.data.playerID];
        // Registration alone has already written the achievement dataset under the new identity.
        Assert.NotNull(Server()["cognito"]["datasets"][identity]["achievementDataCognito"]["AchievementData"]);   // the registration's first sync
        // The game restarts without wiping any files, so the stored login is reused.
        Loop.Broadcast("OnApplicationPause", true);
        Loop.Reset();
        Program.Start();
        Play.Do(ToLogin);
        Play.Do("wait 3");
        // The datasets still list only the first identity, so the restart synced under it instead
        // of making a new one.
        Assert.Equal(new[] { identity }, ((JObject)Server()["cognito"]["datasets"]).Properties().Select(p => p.Name));
    }

    static JObject Server()
    {
        // Deep-copied under the lock; callers index into the copy after the lock is released.
        lock (ServerData.Lock) return (JObject)ServerData.Section().DeepClone();
    }

    [Fact]
    public void FacebookLoginWithNoUserIsCancelledAndTheLoginScreenStays()
    {
        Play.Start(ToLogin);
        Environment.SetEnvironmentVariable("FB_STANDIN_USER", null);
        string shown = Play.Do("LoginScreenScript.FBLoginButton", "wait 5");
        Assert.Contains("screen: LoginScreen", shown);
        Assert.DoesNotContain("popup:", shown);
        // The cancelled login leaves no popup open and the close button enabled.
        Assert.False(GameManager.instance.IsCloseBtnDisabled);
    }

    [Fact]
    public void GoogleLoginRegistersTheStandInUser()
    {
        Play.Start(ToLogin);
        SocialSignIn("GPG_STANDIN_USER", "g77,Bob Stone", "LoginScreenScript.GmailLoginButton");
        string shown = Play.Do(CloseBonus);
        // Unlike the Facebook case, whose popup offered the first word, the full display name
        // reaches the main screen here.
        Assert.Contains("MainScreen/playerName: BOB STONE", shown);
        Assert.Equal(2, ProgressManager.instance.data.LoginType);
    }

    [Fact]
    public void ASocialUserNameThatIsTakenIsRefused()
    {
        Play.Start(ToLogin);
        // As in the first Facebook test, this registers the name "Ann".
        SocialSignIn("FB_STANDIN_USER", "1001,Ann Lee", "LoginScreenScript.FBLoginButton");
        Play.Do(CloseBonus);
        Play.Do(Play.LogOut);
        // The Google user's name "Ann" is already taken, so the unique-name popup appears and the
        // player stays on the login screen.
        string shown = SocialSignIn("GPG_STANDIN_USER", "g77,Ann", "LoginScreenScript.GmailLoginButton");
        Assert.Contains("UniqueUsernameFBGLPopUp/Message: Please enter an unique username.", shown);
        Assert.Contains("screen: LoginScreen", shown);
    }

    [Fact]
    public void AGuestWhoRegistersKeepsTheirProgressWithTheSignUpBonus()
    {
        Play.Start(Play.FirstRun);
        // Play.FirstRun leaves a guest player, whose profile button offers SIGN IN.
        Assert.Contains("PlayerProfilePopUp/LogOutButtonText: SIGN IN", Play.Do("MainScreen.PlayerProfile"));
        Assert.Contains("screen: LoginScreen", Play.Do("PlayerProfilePopUp.LogoutButton"));
        // The cash is read before registering, so the 500 bonus is measured against the guest's
        // own progress.
        int cash = (int)ProgressManager.instance.data.playerCash;
        Assert.Contains("MainScreen/playerCash: " + (cash + 500), Play.Do(Play.Register("Annie", "ann@mail.example", "secret1")));
        Assert.Equal(3, ProgressManager.instance.data.LoginType);
        // The server profile stores the same total, bonus included.
        Assert.Equal(cash + 500, (int)Profiles()["ann@mail.example"]["PlayerCash"]);
    }

    [Fact]
    public void AGuestIsAskedToSignInForTheLeaderboard()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("WarningPopUp/WarningText: Sign in to access these features.", Play.Do("MainScreen.Leaderboards"));
    }

    [Fact]
    public void ReachingTheLegendaryLeagueShowsItsAchievementBanner()
    {
        Play.Start(Play.FirstRun);
        PlayerData data = ProgressManager.instance.data;
        // The league is set to Professional, with exactly its promotion win count, which
        // getPlayersCurrentLeague reports as Legendary.
        data.playerCurrentLeagueIndex = (int)GameManager.HardMode.Professional;
        data.matchesWonInCurrentLeague = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[data.playerCurrentLeagueIndex];
        Assert.Equal(GameManager.HardMode.Legendary, GameManager.instance.getPlayersCurrentLeague());
        // The wait gives the banner time to show before its texts are read.
        Play.Do("wait 1");
        NotificationManager banner = NotificationManager.instance;
        // The banner shows achievement 12's title in capitals at 100%, and achievement 12 is
        // marked achieved.
        Assert.Equal(banner.AchievementDescribeData.AchievementTitle[12].ToUpper(), banner.AchievedTitleDisplayText.text);
        Assert.Equal("100%", banner.ProgressPrcntDisplayText.text);
        Assert.Equal(1, data.achievementData.isAchieved[12]);
    }

    [Fact]
    public void ClaimingAnAchievementGrantsItsRewardAndTheLeaderboardListsIt()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        AchievementsManager achievements = ProgressManager.instance.data.achievementData;
        // The achievement is completed directly and one reward is set as waiting, so the screen
        // offers CLAIM.
        achievements.isAchieved[1] = 1;   // (as a first quick match completes it)
        achievements.claimRwrdsCnt = 1;
        Assert.Contains("AchievementScreen/AccomplishInfoText: CLAIM", Play.Do("MainScreen.Achievements"));
        string shown = Play.Do("AchieveInfoScript.ClaimingAchiementReward");
        Assert.Contains("popup: CoinXpAchievementPopUp", shown);
        Assert.Contains("CoinXpAchievementPopUp/ValueTxt: 50 XP", shown);
        // After the claim, the player's XP is 50 and reward 1 is marked claimed.
        Assert.Equal(50, (int)ProgressManager.instance.data.playerXP);
        Assert.Equal(1, achievements.IsClmdRwrd[1]);
        // The reward popup is closed, Escape leaves the achievements screen, and the leaderboard
        // is opened and given time to load.
        shown = Play.Do("AchieveClaimXpCoinsPopUp.CloseButton", "key Escape", "MainScreen.Leaderboards", "wait 2");
        Assert.Contains("screen: LeaderBoardScreen", shown);
        Assert.Contains("LeaderBoardScreen/NameTxt0: Annie", shown);
        Assert.Contains("LeaderBoardScreen/ValueNumTxt0: 50", shown);
        // Annie is the only player, so she fills row 0 with 50 and her own position is shown in
        // bold as 1.
        Assert.Contains("LeaderBoardScreen/UserPosNumTxt: <b>1</b>", shown);
    }

    [Fact]
    public void ANameChangeIsSavedOnTheServer()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Assert.Contains("popup: UserRegistrationPopUp", Play.Do("MainScreen.PlayerProfile", "PlayerProfilePopUp.editProfile"));
        // The new name is typed into the registration popup that edit profile opens; privacy must
        // be ticked before submitting.
        string shown = Play.Do("type UserRegistrationScript.username Annette", "type UserRegistrationPopUp.privacyToggle true", "UserRegistrationPopUp.Submit", "wait 2");
        Assert.Contains("MainScreen/playerName: ANNETTE", shown);
        // The server profile, still keyed by the same address, holds the new name.
        Assert.Equal("Annette", (string)Profiles()["ann@mail.example"]["Username"]);
    }

    // An e-mail changed in the profile, capitals and all, replaces the old one and signs in after a logout.
    [Fact]
    public void AnEmailChangedWithCapitalsSignsInAfterALogout()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        Play.Do("MainScreen.PlayerProfile", "PlayerProfilePopUp.editProfile", "type UserRegistrationScript.email Ann.New@Mail.example",
                "type UserRegistrationScript.confirmEmail Ann.New@Mail.example", "type UserRegistrationPopUp.privacyToggle true", "UserRegistrationPopUp.Submit", "wait 3");
        // The profile table holds only the new address, lowercased, so the old key was removed
        // rather than copied.
        Assert.Equal(new[] { "ann.new@mail.example" }, Profiles().Properties().Select(p => p.Name));
        Play.Do(Play.LogOut);
        // Signing in with the capitals still finds the lowercase key.
        Assert.Contains("MainScreen/playerName: ANNIE", Play.Do(SignIn("Ann.New@Mail.example", "secret1")));
    }

    [Fact]
    public void TheProfileShowsThePlayersStatsAndEscapeClosesIt()
    {
        Play.Start(ToLogin);
        Play.Do(ThenCloseBonus(Play.Register("Annie", "ann@mail.example", "secret1")));
        // The coins shown on the profile come from playerCredits.
        int coins = (int)ProgressManager.instance.data.playerCredits;
        string shown = Play.Do("MainScreen.PlayerProfile");
        Assert.Contains("PlayerProfilePopUp/playerName: ANNIE", shown);
        Assert.Contains("PlayerProfilePopUp/playersCoins: " + coins, shown);
        Assert.Contains("PlayerProfilePopUp/LogOutButtonText: LOG OUT", shown);
        // Escape closes the profile popup and leaves the main screen showing.
        shown = Play.Do("key Escape");
        Assert.DoesNotContain("popup:", shown);
        Assert.Contains("screen: MainScreen", shown);
    }

    [Fact]
    public void SoundAndMusicSwitchedOffStayOffAfterARestart()
    {
        Play.Start(Play.FirstRun);
        // Each switch is set off through its button with the argument false before settings are
        // closed.
        Play.Do("MainScreen.Settings", "SettingsPopUp.MusicButton false", "SettingsPopUp.SFXButton false", "SettingsPopUp.CloseButton");
        UnityEngine.Application.Quit();
        Loop.Reset();
        // KillAll drops every tween left from the first run before the game starts again on the
        // same data folder.
        DOTween.KillAll();
        Program.Start();   // the same phone, the same data folder
        // Both settings are read straight from the reloaded progress data.
        Assert.False(ProgressManager.instance.data.music);
        Assert.False(ProgressManager.instance.data.sfx);
    }

    [Fact]
    public void HelpAndAboutCloseBackToTheMainScreen()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("popup: Help", Play.Do("MainScreen.Help"));
        // Escape closes Help, leaving no popup.
        Assert.DoesNotContain("popup:", Play.Do("key Escape"));
        Assert.Contains("About/versionText: VERSION", Play.Do("MainScreen.About"));
        // The About popup's close button returns to the main screen.
        Assert.Contains("screen: MainScreen", Play.Do("AboutPopUp.CloseButton"));
    }
}
