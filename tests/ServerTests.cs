// The game online with the server stand-ins: the guest's profile, identity and datasets on the server, the launch data,
// server time, and the game offline.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using StubHost;
using UnityEngine;
using Xunit;

public class ServerTests
{
    static JObject Server(params string[] names)
    {
        lock (ServerData.Lock) return (JObject)ServerData.Section(names).DeepClone();
    }

    static void NoErrorsFrom(string method) =>
        Assert.DoesNotContain(Loop.Errors, e => (e.StackTrace ?? "").Contains(method));

    // Runs frames until the condition holds: the stand-ins' identity fetches and syncs run on worker threads.
    static bool Until(System.Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++) { System.Threading.Thread.Sleep(20); Play.Do("wait 0.1"); }
        return condition();
    }

    // The phone goes to the background, then the game is started again on the same data.
    static string Restart(params string[] commands)
    {
        Loop.Broadcast("OnApplicationPause", true);
        Loop.Reset();
        CONTROLLER.isGotDynamicValueFromServer = false;   // a new start of the game's process
        Program.Start();
        return Play.Do(commands);
    }

    [Fact]
    public void FirstRunGuestsProfileIsOnTheServer()
    {
        Play.Start(Play.FirstRun);
        PlayerData data = ProgressManager.instance.data;
        var guest = (JObject)Server("dynamodb", "PlayerProfileGuestUser")[CONTROLLER.DeviceID];
        Assert.StartsWith("Guest_", data.playerName);
        Assert.Equal(data.playerName, (string)guest["Username"]);
        Assert.Equal((int)data.playerCredits, (int)guest["PlayerCredits"]);   // the new guest's coins with the day's bonus
        Assert.Equal(500, (int)guest["PlayerCash"]);
        NoErrorsFrom("UpdatePlayerDataInDynamoDB");
    }

    [Fact]
    public void TheGuestsIdentityHoldsItsSyncedDatasets()
    {
        Play.Start(Play.FirstRun);
        string name = ProgressManager.instance.data.playerName;
        string identity = (string)Server("backend", "developeridentities")[name];
        Assert.NotNull(identity);
        Assert.True(Until(() => (string)Server("cognito", "datasets", identity, "playerProfileGuestCognito")["CustomID"]?["v"] == name));
        Assert.Contains("screen: MainScreen", Restart("SplashScreenScript.loadTheNextScene", "wait 3"));
        Assert.Empty(Loop.Errors);   // the store's first enable at load finds the sync manager made
        Assert.Equal(name, ProgressManager.instance.data.playerName);
        Assert.True(Until(() => Server("cognito", "datasets", identity, "achievementDataCognito")["AchievementData"] != null));
        Assert.NotNull(Server("cognito", "datasets", identity, "storeDataCognito")["DlyDl"]);
    }

    [Fact]
    public void AReinstalledGuestGetsItsProfileBackFromTheServer()
    {
        Play.Start(Play.FirstRun);
        string name = ProgressManager.instance.data.playerName;
        Loop.Broadcast("OnApplicationPause", true);
        foreach (string file in Directory.GetFiles(Paths.PersistentDataPath).Where(f => Path.GetFileName(f) != ServerData.FileName))
            File.Delete(file);
        lock (ServerData.Lock) ServerData.Section("dynamodb", "PlayerProfileGuestUser", CONTROLLER.DeviceID)["PlayerCredits"] = 1234;
        ServerData.Save();
        string shown = Restart("SplashScreenScript.loadTheNextScene", "wait 3");
        Assert.Contains("screen: MainScreen", shown);
        Assert.Equal(name, ProgressManager.instance.data.playerName);
        Assert.Equal(1234, (int)ProgressManager.instance.data.playerCredits);
    }

    [Fact]
    public void TheServersLaunchDataReachesTheStore()
    {
        CONTROLLER.isGotDynamicValueFromServer = false;
        Play.Start(Play.FirstRun);
        Assert.True(CONTROLLER.isGotDynamicValueFromServer);
        NoErrorsFrom("GetDynamicValuesFromServer");
        lock (ServerData.Lock) ServerData.Section("dynamodb", "ServerLaunchData", "LaunchData")["SSCP1"] = "1200|12";
        CONTROLLER.isGotDynamicValueFromServer = false;
        Assert.Contains("screen: StoreScreen", Play.Do("MainScreen.Store", "wait 3"));
        Assert.Equal("1200|12", CONTROLLER.STORE_SHOP_COINSPACK_1);
        Assert.True(CONTROLLER.isGotDynamicValueFromServer);
    }

    [Fact]
    public void ServerTimeSetsTheSeasonAndTheTimerGoesOnline()
    {
        Play.Start(Play.FirstRun);
        Assert.True(Timer.instance.isCurrentTimeFetched);
        Assert.Equal(PlayerPrefs.GetString("CurrentSeason"), CONTROLLER.CURRENT_LEADERBOARD_SEASON);
        Assert.InRange(CONTROLLER.CURRENT_TIME_IN_SERVER, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);
    }

    // At start the messaging service hands the device's token and the phone answers the location request (no fix here): the game
    // registers the device with its token. (A new process starts with no location asked for and no token.)
    [Fact]
    public void TheDeviceIsRegisteredWithItsPushToken()
    {
        CONTROLLER.requestedForLocation = false;
        CONTROLLER.deviceRegistrationID = string.Empty;
        Play.Start(Play.FirstRun);
        var endpoint = (JObject)Server("backend", "endpoints")[CONTROLLER.DeviceID];
        Assert.Equal(Firebase.Messaging.FirebaseMessaging.DeviceToken, (string)endpoint["fcm_regid"]);
        Assert.Equal(22, PlayerPrefs.GetInt("cv"));
    }

    [Fact]
    public void OfflineTheGameWarnsAndSavesNothingOnTheServer()
    {
        Device.Reachability = NetworkReachability.NotReachable;
        try
        {
            Play.Start(Play.FirstRun);
            Assert.Contains("popup: WarningPopUp", Play.Do("MainScreen.Packs"));
            Assert.Null(Server("dynamodb", "PlayerProfileGuestUser")[CONTROLLER.DeviceID]);
            Assert.Empty(Server("backend", "developeridentities"));
        }
        finally { Device.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }
}
