using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The results of the game modes other than the quick match, and the progress each shows after them.
public class ProgressTests
{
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
        Play.Veteran();
        return Play.Do("MainScreen.Tournament " + index, "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4",
                       "TournamentCountySelectionScreen.SelectCountry 3", "TournamentCountySelectionScreen.NextButton", "wait 2");
    }

    // Each win takes the player a round on: the round played is kept through the match scene.
    [Fact]
    public void KnockoutWinsTakeThePlayerRoundByRound()
    {
        Tournament(1);
        Play.Do("KnockOutTournamentScript.NextButton", "wait 2");
        Assert.Contains("You've <b>WON</b> THE ROUND OF 16!", Finish(true));
        string shown = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        Assert.Contains("screen: KnockOutTournamentScreen", shown);
        Assert.Contains("YOU ARE IN QUARTER FINALS", shown);
        Assert.True(ProgressManager.instance.data.KnockOutData.K_UMLt[0].U1St);
        Play.Do("KnockOutTournamentScript.NextButton", "wait 2");
        Assert.Contains("You've <b>WON</b> THE QUARTER FINALS!", Finish(true));
        Assert.Contains("YOU ARE IN SEMI FINALS", Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6"));
    }

    // A knockout match left at a set to nil is offered again, at that score, after the game is closed and started again.
    [Fact]
    public void ALeftKnockoutMatchIsOfferedAgainAfterARestart()
    {
        Tournament(1);
        Play.Do("KnockOutTournamentScript.NextButton", "wait 5", "IngameInfoPopup.CloseButton", "AddBoostCardPopup.addBoostCardsCloseBtn", "wait 5",
                "ScoreManager.FinishSet true", "wait 5", "ScoreManager.PauseStart", "PausePanelScript.GoHome", "WarningMsg.YesButton", "wait 5");
        UnityEngine.Application.Quit();
        StubHost.Loop.Reset();
        DG.Tweening.DOTween.KillAll();
        Program.Start();   // the same phone, the same data folder
        string shown = Play.Do("SplashScreenScript.loadTheNextScene", "wait 3", "MainScreen.Tournament 1", "wait 2", "UnfinishedTournamentPopUp.ContinueTournamentButton", "wait 3");
        Assert.Contains("TitleText: RESUME MATCH - KNOCKOUT", shown);
        Assert.Contains("Gameplay/UserWonSets: 1", Play.Do("ResumeMatchDisplayPopup.ResumeMatchORTournament", "wait 10"));
    }

    // XP earned counts toward the season as well as the player's lifetime; the season's count stands when the game starts again.
    [Fact]
    public void TheSeasonsXpIsKeptWhenTheGameStartsAgain()
    {
        Play.Start(Play.FirstRun);
        ProgressManager.instance.data.playerXP = 300;   // earned in earlier seasons
        int season = ProgressManager.instance.data.playerXPInCurrentSeason;
        ProgressManager.instance.playerXps = 50;
        ProgressManager.instance.SavePlayerDataLocal();
        UnityEngine.Application.Quit();
        StubHost.Loop.Reset();
        DG.Tweening.DOTween.KillAll();
        Program.Start();
        Play.Do("SplashScreenScript.loadTheNextScene", "wait 3");
        Assert.Equal((350, season + 50), ((int)ProgressManager.instance.data.playerXP, (int)ProgressManager.instance.data.playerXPInCurrentSeason));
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
        Assert.Contains("You've <b>WON</b>: MATCH 1/19!", Finish(true));
        string shown = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        Assert.Contains("screen: BlitzTournamentScreen", shown);
        Assert.Contains("MatchButtonText0: WON", shown);
        Assert.Contains("MatchButtonText1: PLAY NOW", shown);
        Assert.Contains("MatchButtonText2: LOCKED", shown);
        Play.Do("BlitzTournamentScript.MatchPlayButton 1", "wait 2");
        Assert.Contains("You've <b>WON</b>: MATCH 2/19!", Finish(true));
        Assert.Contains("MatchButtonText2: PLAY NOW", Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6"));
    }

    // A lost blitz match ends the tournament; the game offers to replay it for a video.
    [Fact]
    public void ALostBlitzMatchEndsTheTournamentWithAReplayOffer()
    {
        Tournament(0);
        Play.Do("BlitzTournamentScript.MatchPlayButton 0", "wait 2");
        Assert.Contains("popup: WatchVideoReplayPopUp", Finish(false));
        Assert.True(GameManager.instance.tournamentComplete);
        Assert.False(ProgressManager.instance.data.BlitzData.BDSt);
        string shown = Play.Do("ReplayPopUp.skipButton", "wait 2", "ResultScreen.tapToContinueBtn 0", "wait 3");
        Assert.Contains("SORRY! YOU'VE <b>LOST</b> THE TOURNAMENT", shown);
    }

    [Fact]
    public void WorldTourWinAddsAStarAndTheNextStagePlaysAsItsMode()
    {
        Play.Veteran();
        Play.Do("MainScreen.WonderWorldTour", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4",
                "WorldTourProgress.NextButton", "WorldTourMatchInfoPopup.ProceedToMatch", "wait 2");
        Finish(true);
        Assert.Contains("screen: ResultScreen", Play.Do("AchieveClaimXpCoinsPopUp.CloseButton", "wait 2"));   // the first star's achievement
        string shown = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        Assert.Contains("screen: WorldTourProgressScreen", shown);
        Assert.Contains("1 / 21 STARS COLLECTED", shown);
        WorldTourData tour = ProgressManager.instance.data.worldTourData;
        // The second stage's mode is drawn when the tour starts: Mutators (0) or Towers.
        Assert.Contains("WorldTourNew/StageTexts1: MATCH 2 - <b>" + (tour.worldTourUnlocks[1].stage2Mode == 0 ? "MUTATORS" : "TOWERS") + "</b>", shown);
        Assert.Equal(1, tour.worldTourUnlocks[0].stars);
        // The second stage plays as that mode: its spawner lays its cubes or towers on the table as the rally starts.
        Play.Do("WorldTourMatchInfoPopup.ProceedToMatch", "wait 5", "IngameInfoPopup.CloseButton", "AddBoostCardPopup.addBoostCardsCloseBtn", "wait 5",
                "swipe 540 300 540 1200", "wait 3");
        Assert.NotEmpty(tour.worldTourUnlocks[1].stage2Mode == 0 ? (Object[])Object.FindObjectsOfType<Mutagen>() : Object.FindObjectsOfType<Tower>());
    }

    // The second location (stages 4 to 6) opens at 2 stars (StarsRequiredToUnlock).
    [Fact]
    public void WorldTourWinUnlocksTheNextLocationAtTheStarsRequired()
    {
        Play.Veteran();
        Play.Do("MainScreen.WonderWorldTour", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4");
        WorldTourData tour = ProgressManager.instance.data.worldTourData;
        Assert.Equal(3, tour.worldTourUnlocks.Count);
        tour.WorldTourTotalAvlStarCount = 1;
        DynamoDBInitializerScript.instance.CallPutWorldTourData();   // kept as the game keeps it
        Play.Do("WorldTourProgress.NextButton", "WorldTourMatchInfoPopup.ProceedToMatch", "wait 2");
        Finish(true);
        tour = ProgressManager.instance.data.worldTourData;
        Assert.Equal(2, tour.WorldTourTotalAvlStarCount);
        Assert.Equal(6, tour.worldTourUnlocks.Count);
        Assert.Equal(tour.worldTourLocationsList[1], ProgressManager.instance.data.worldTourNewStageUnlockedID);
    }

    // The win that brings the 21st star, all of the tour's, grants the all-stars achievement (31).
    [Fact]
    public void TheTwentyFirstWorldTourStarGrantsItsAchievement()
    {
        Play.Veteran();
        Play.Do("MainScreen.WonderWorldTour", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4");
        ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount = 20;
        DynamoDBInitializerScript.instance.CallPutWorldTourData();   // kept as the game keeps it
        Play.Do("WorldTourProgress.NextButton", "WorldTourMatchInfoPopup.ProceedToMatch", "wait 2");
        Finish(true);
        Assert.Equal(21, ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount);
        Assert.Equal(1, ProgressManager.instance.data.achievementData.isAchieved[31]);
    }

    static string QuickMatchWon()
    {
        Play.Do("MainScreen.QuickPlay", "LeagueScreen.DoneButton", "wait 3", "LocationSelectionScreen.ContinueButton",
                "TableSelectionScreen.ContinueButton", "PaddleConfiguratorScreen.ContinueButton", "wait 2");
        return Finish(true);
    }

    // The third win in the Beginner league promotes the player; the result screen's taps show the league's progress.
    [Fact]
    public void EnoughWinsPromoteThePlayerToTheNextLeague()
    {
        Play.Start(Play.FirstRun);
        PlayerData data = ProgressManager.instance.data;
        data.matchesWonInCurrentLeague = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[0] - 1;
        DynamoDBInitializerScript.instance.PutPlayerData();   // kept as the game keeps it
        QuickMatchWon();
        Assert.Equal((int)GameManager.HardMode.Amateur, ProgressManager.instance.data.playerCurrentLeagueIndex);
        Assert.Equal(0, GameManager.instance.previousLeagueIndex);
        string shown = Play.Do("ResultScreen.tapToContinueBtn 0", "wait 3");
        Assert.Contains("ProgressText: <b><size=64>CONGRATULATIONS</size></b> You have been <b>PROMOTED!</b>", shown);
    }

    [Fact]
    public void AWinShortOfPromotionTellsHowManyMoreAreNeeded()
    {
        Play.Start(Play.FirstRun);
        string shown = QuickMatchWon();
        Assert.Contains("You're doing good! Just " + (CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[0] - 1) + " more wins for league promotion.", shown);
        Assert.Equal((int)GameManager.HardMode.Beginner, ProgressManager.instance.data.playerCurrentLeagueIndex);
        Assert.Equal(1, ProgressManager.instance.data.matchesWonInCurrentLeague);
    }

    // The first qualifier won: the bracket records it and the qualifier screen shows the win and the player's point. Winning each of
    // the player's qualifier matches (four of the ten) ends the qualifier stage (CQMc 10): the next button opens the group stage.
    // The player's three group wins open the semi-final, its win the final (CTn 9), and the final won shows the tournament won and
    // ends it: the championship then starts afresh.
    [Fact]
    public void WinningTheChampionshipTakesThePlayerFromTheQualifiersToTheFinal()
    {
        Tournament(2);
        TM_Data t = ProgressManager.instance.data.tournamentData;
        for (int i = 0; i < 10 && t.CQMc < 10; i++, t = ProgressManager.instance.data.tournamentData)
        {
            Play.Do("TQualifierMatchsScreen.NextScreenButton", "wait 2");
            t = ProgressManager.instance.data.tournamentData;
            int match = t.CQMO[t.CQMc];
            string result = Finish(true);
            t = ProgressManager.instance.data.tournamentData;
            bool recorded = t.CQMLt[t.CQUTn].QFMatchClassList[match].DBool && t.CQMLt[t.CQUTn].QFMatchClassList[match].P1St;
            string bracket = Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
            if (i > 0) continue;
            Assert.Contains("QUALIFIERS MATCH <b>WON</b>!", result);
            Assert.True(recorded);
            Assert.Contains("screen: TQualifierMatchScreen", bracket);
            Assert.Contains("TQualifierMatchScreen/VSText0: BEAT", bracket);
        }
        Assert.Equal(10, ProgressManager.instance.data.tournamentData.CQMc);
        Assert.True(ProgressManager.instance.data.groupData.GDSt);
        string shown = Play.Do("TQualifierMatchsScreen.NextScreenButton", "wait 3");
        Assert.Contains("screen: TGroupMatchScreen", shown);
        Assert.Contains("YOU ARE IN GROUP", shown);
        for (int i = 0; i < 3; i++)
        {
            Play.Do("TGroupMatchScreen.NextScreenButton", "wait 2");
            Assert.Contains("GROUPS MATCH <b>WON</b>!", Finish(true));
            Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6");
        }
        Assert.Contains("screen: TSemifinalsMatchScreen", Play.Do("TGroupMatchScreen.NextScreenButton", "wait 2"));
        Play.Do("TSemiFinalsMatchsScreen.NextButton", "wait 2");
        Assert.Contains("THE SEMI FINALS!", Finish(true));
        Assert.Contains("screen: TSemifinalsMatchScreen", Play.Do("ResultScreen.TournamenttNextMatchBtnClick", "wait 6"));
        Assert.Equal(9, ProgressManager.instance.data.tournamentData.CTn);
        Play.Do("TSemiFinalsMatchsScreen.NextButton", "wait 2");
        Finish(true);
        Play.Do("ResultScreen.tapToContinueBtn 0", "wait 3");
        Assert.Equal("WonTournament", ResultScreen.instance.tournamentResultScreenScript.tournamentResultText.sprite.name);
        Play.Do("ResultScreen.tapToContinueBtn 4", "wait 3", "ResultScreen.tapToContinueBtn 1", "wait 3", "ResultScreen.HomeButton", "wait 8");
        Assert.Contains("screen: TournamentInfoScreen", Play.Do("MainScreen.Tournament 2", "wait 3"));
    }
}
