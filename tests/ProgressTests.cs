using System.Linq;
using Xunit;

// The results of the game modes other than the quick match, and the progress each shows after them.
public class ProgressTests
{
    // A player with enough matches won that every mode is open (as in ModesTests).
    static void Veteran()
    {
        Play.Start(Play.FirstRun);
        ProgressManager.instance.data.totalMatchesWon = 5;
        Play.Do("ScreenManager.DisplayScreen SettingsScreen", "ScreenManager.DisplayScreen MainScreen");
    }

    // The match that a mode's screen started, won or lost set by set through the game's own scoring, to its end.
    static string Finish(bool win)
    {
        Play.Do("wait 3", "IngameInfoPopup.CloseButton", "AddBoostCardPopup.addBoostCardsCloseBtn", "wait 5");
        ScoreManager score = BallController.instance.scoreManagerScript;
        for (int i = 0; i < 9 && !score.GameOver; i++) Play.Do("ScoreManager.FinishSet " + win, "wait 5");
        return Play.Do("wait 3");
    }

    static string Tournament(int index)
    {
        Veteran();
        return Play.Do("MainScreen.Tournament " + index, "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4",
                       "TournamentCountySelectionScreen.SelectCountry 3", "TournamentCountySelectionScreen.NextButton", "wait 2");
    }

    [Fact]
    public void KnockoutWinTakesThePlayerToTheQuarterFinals()
    {
        Tournament(1);
        Play.Do("KnockOutTournamentScript.NextButton", "wait 2");
        Assert.Contains("You've won the <b>TOUR</b> THE ROUND OF 16!", Finish(true));
        string shown = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        Assert.Contains("screen: KnockOutTournamentScreen", shown);
        Assert.Contains("YOU ARE IN QUARTER FINALS", shown);
        Assert.True(ProgressManager.instance.data.KnockOutData.K_UMLt[0].U1St);
    }

    [Fact]
    public void ALostKnockoutMatchEndsTheTournament()
    {
        Tournament(1);
        Play.Do("KnockOutTournamentScript.NextButton", "wait 2");
        Finish(false);
        Assert.True(GameManager.instance.tournamentComplete);
        Assert.False(ProgressManager.instance.data.KnockOutData.KOTdSt);
        Assert.Contains("SORRY! YOU'VE <b>LOST</b> THE TOURNAMENT", Play.Do("ResultScreen.tapToContinueBtn 0", "wait 3"));
    }

    [Fact]
    public void BlitzWinMarksTheMatchWonAndOpensTheNext()
    {
        Tournament(0);
        Play.Do("BlitzTournamentScript.MatchPlayButton 0", "wait 2");
        Assert.Contains("You've won the <b>TOUR</b>: MATCH 1/19!", Finish(true));
        string shown = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        Assert.Contains("screen: BlitzTournamentScreen", shown);
        Assert.Contains("MatchButtonText0: WON", shown);
        Assert.Contains("MatchButtonText1: PLAY NOW", shown);
        Assert.Contains("MatchButtonText2: LOCKED", shown);
    }

    // A lost blitz match offers a replay for a video; skipping it ends the tournament.
    [Fact]
    public void ALostBlitzMatchOffersAReplayAndSkippingItEndsTheTournament()
    {
        Tournament(0);
        Play.Do("BlitzTournamentScript.MatchPlayButton 0", "wait 2");
        Assert.Contains("popup: WatchVideoReplayPopUp", Finish(false));
        Assert.True(ProgressManager.instance.data.BlitzData.BDSt);
        string shown = Play.Do("ReplayPopUp.skipButton", "wait 2");
        Assert.Contains("screen: ResultScreen", shown);
        Assert.False(ProgressManager.instance.data.BlitzData.BDSt);
    }

    [Fact]
    public void WorldTourWinAddsAStarAndShowsTheNextStage()
    {
        Veteran();
        Play.Do("MainScreen.WonderWorldTour", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4",
                "WorldTourProgress.NextButton", "WorldTourMatchInfoPopup.ProceedToMatch", "wait 2");
        Finish(true);
        Assert.Contains("screen: ResultScreen", Play.Do("AchieveClaimXpCoinsPopUp.CloseButton", "wait 2"));   // the first star's achievement
        string shown = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        Assert.Contains("screen: WorldTourProgressScreen", shown);
        Assert.Contains("1 / 21 STARS COLLECTED", shown);
        Assert.Contains("WorldTourNew/StageTexts1: MATCH 2 - <b>TOWERS</b>", shown);
        Assert.Equal(1, ProgressManager.instance.data.worldTourData.worldTourUnlocks[0].stars);
    }

    // The second location (stages 4 to 6) opens at 2 stars (StarsRequiredToUnlock).
    [Fact]
    public void WorldTourWinUnlocksTheNextLocationAtTheStarsRequired()
    {
        Veteran();
        Play.Do("MainScreen.WonderWorldTour", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4");
        WorldTourData tour = ProgressManager.instance.data.worldTourData;
        Assert.Equal(3, tour.worldTourUnlocks.Count);
        tour.WorldTourTotalAvlStarCount = 1;
        Play.Do("WorldTourProgress.NextButton", "WorldTourMatchInfoPopup.ProceedToMatch");
        for (int f = 0; f < 150; f++) { StubHost.Loop.Frame(1/30f); if (f % 5 == 0) System.Console.Error.WriteLine("DBG " + f + " " + StubHost.Scenes.ActiveName + " stars " + ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount); }
        Finish(true);
        tour = ProgressManager.instance.data.worldTourData;
        Assert.Equal(2, tour.WorldTourTotalAvlStarCount);
        Assert.Equal(6, tour.worldTourUnlocks.Count);
        Assert.Equal(tour.worldTourLocationsList[1], ProgressManager.instance.data.worldTourNewStageUnlockedID);
    }
}
