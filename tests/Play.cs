// Starts the game the way the host does, on a fresh data folder, and plays commands as a person types them into the host.
using System;
using System.IO;
using DG.Tweening;
using StubHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // A first run: the splash screen, the welcome screen, the login screen, play as a guest, then close the daily bonus.
    public static readonly string[] FirstRun =
    {
        "SplashScreenScript.loadTheNextScene", "wait 3", "LoginScreenScript.PlayAsGuestButton", "GuestuserRegistration.playAsGuestButtonClicked",
        "AchieveClaimXpCoinsPopUp.CloseButton",
    };

    // After a first run, as many matches played as unlock every mode (World Tour 2, Knockout 3, Championship 4, Blitz 5, arcades 1):
    // the main screen checks the count when it opens again.
    public static void Veteran()
    {
        Start(FirstRun);
        ProgressManager.instance.data.totalMatchesWon = 5;
        Do("ScreenManager.DisplayScreen SettingsScreen", "ScreenManager.DisplayScreen MainScreen");
    }

    // From the main screen to the first serve of a quick match: the league, location, table and paddle as they come, no boost card.
    public static readonly string[] ToTheMatch =
    {
        "MainScreen.QuickPlay", "LeagueScreen.DoneButton", "wait 3", "LocationSelectionScreen.ContinueButton",
        "TableSelectionScreen.ContinueButton", "PaddleConfiguratorScreen.ContinueButton", "wait 5",
        "IngameInfoPopup.CloseButton", "AddBoostCardPopup.addBoostCardsCloseBtn", "wait 5",
    };

    // The registration form filled in and sent, from the login screen.
    public static string[] Register(string name, string email, string password) => new[]
    {
        "LoginScreenScript.EmailLoginButton", "UserLoginPopup.Register", "type UserRegistrationScript.username " + name,
        "type UserRegistrationScript.email " + email, "type UserRegistrationScript.confirmEmail " + email,
        "type UserRegistrationScript.password " + password, "type UserRegistrationPopUp.privacyToggle true", "UserRegistrationPopUp.Submit", "wait 10",
    };

    public static readonly string[] LogOut = { "MainScreen.PlayerProfile", "PlayerProfilePopUp.LogoutButton", "WarningMsg.YesButton", "wait 2" };

    public static string Start(params string[] commands)
    {
        Loop.Reset();
        DOTween.KillAll();
        Paths.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(7);   // the same draws every run (opponents, rallies, stage modes)
        Program.Start();
        return Do(commands);
    }

    // Runs the commands; answers what the screen shows after the last one.
    public static string Do(params string[] commands)
    {
        string shown = Program.Show();
        foreach (string command in commands) shown = Program.Command(command);
        return shown;
    }
}
