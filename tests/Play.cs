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
