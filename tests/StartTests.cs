using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunReachesTheMainScreenWithTheSavedProgress()
    {
        Assert.Contains("showing", Play.Start());
        Play.Do(Play.FirstRun);
        // The guest's name comes from the server a moment after the main screen opened; the screen shows it when it opens again.
        string shown = Play.Do("ScreenManager.DisplayScreen MainScreen");
        PlayerData data = ProgressManager.instance.data;
        Assert.Contains("screen: MainScreen", shown);
        Assert.Contains("MainScreen/playerName: " + GameManager.Packinstance.getPlayerNameForPrinting(), shown);
        Assert.Contains("MainScreen/playerLevel: BEGINNER", shown);
        Assert.Contains("MainScreen/playerCredits: " + data.playerCredits, shown);
        Assert.Contains("MainScreen/playerCash: " + data.playerCash, shown);
        Assert.Equal(1000 + 250, (int)data.playerCredits);   // a new guest's coins and the day's bonus
    }

    [Fact]
    public void SettingsOpensOverTheMainScreen()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("popup: Settings", Play.Do("MainScreen.Settings"));
        Assert.DoesNotContain("popup:", Play.Do("SettingsPopUp.CloseButton"));
    }
}
