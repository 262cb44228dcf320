/*
 * Drives the game through its menus as a player taps, checking how each mode is reached and what
 * it saves: quick match, locked locations, tables and modes, the three arcade runs, the
 * tournaments, the world tour and revenge. Each test begins with a fresh profile from
 * Play.Start(Play.FirstRun) or a seasoned one from Play.Veteran. It then sends Play.Do commands
 * (button calls, "wait" seconds, swipes) and checks both the returned text of what is shown and
 * the player's saved data. Arcade walks a veteran into one arcade run. RunToTheEnd plays that run
 * frame by frame until the score reports game over, and Ended checks the result screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StubHost;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ModesTests
{
    // Through the league, location, table and paddle screens to the match, as a person plays a quick match.
    [Fact]
    public void QuickMatchTakesTheChosenLocationTableAndPaddleToTheMatch()
    {
        Play.Start(Play.FirstRun);
        // Coins are read before any screen charges the fee, so the paddle screen's count can be
        // checked against them less that fee.
        int coins = (int)ProgressManager.instance.data.playerCredits;
        string league = Play.Do("MainScreen.QuickPlay");
        // The fee is read just after the league screen opens, so it is the one this quick match
        // will charge.
        int fee = GameManager.instance.FeeAmountToPay;
        Assert.Contains("LeagueScreen/GameModeText: QUICK MATCH", league);
        Assert.Contains("LeagueScreen/entryFeeText: ENTRY FEE: " + fee, league);
        Assert.Contains("screen: LocationScreen", Play.Do("LeagueScreen.DoneButton", "wait 4"));
        // Location 7 is picked here, and the last assertion expects it saved as LctnIndx.
        Assert.Contains("screen: TableScreen", Play.Do("LocationSelectionScreen.UserSelection 7", "LocationSelectionScreen.ContinueButton"));
        string paddle = Play.Do("TableSelectionScreen.OnUserSelection 1", "TableSelectionScreen.ContinueButton");
        Assert.Contains("PaddleScreen/availableCoinsText: " + (coins - fee), paddle);   // the fee is set aside
        Assert.Contains("scene: GamePlay", Play.Do("PaddleConfiguratorScreen.ListRacketMaterials_Button", "PaddleConfiguratorScreen.Selection 2",
                                                   "PaddleConfiguratorScreen.ContinueButton", "wait 2"));
        PlayerData data = ProgressManager.instance.data;
        // With a fee of zero, the paddle screen's coin count would equal the starting coins and
        // the set-aside check would prove nothing.
        Assert.True(fee > 0);
        Assert.Equal(GameManager.GameMode.QuickMatch, GameManager.instance.gameMode);
        // These are the picks made on each screen: location 7, table 1, and material 2 from the
        // listed racket materials.
        Assert.Equal((7, 1, 2), (data.userSelection.LctnIndx, data.userSelection.TblIndx, data.userSelection.MtrlIndx));
    }

    [Fact]
    public void LockedLocationShowsTheLockedWarningAndStays()
    {
        Play.Start(Play.FirstRun);
        // On a first run location 5 cannot be chosen, so Continue leaves the player on the
        // location screen with the locked warning on top.
        string shown = Play.Do("MainScreen.QuickPlay", "LeagueScreen.DoneButton", "wait 4", "LocationSelectionScreen.UserSelection 5", "LocationSelectionScreen.ContinueButton");
        Assert.Contains("screen: LocationScreen", shown);
        Assert.Contains("popup: ItemLockedWarningPopup", shown);
        Assert.Contains("This LOCATION is locked.", shown);
    }

    [Fact]
    public void LockedTableShowsTheLockedWarningWithItsPrice()
    {
        Play.Start(Play.FirstRun);
        // The default location is accepted, then table 4, which a new player does not own, is
        // picked.
        string shown = Play.Do("MainScreen.QuickPlay", "LeagueScreen.DoneButton", "wait 4", "LocationSelectionScreen.ContinueButton",
                               "TableSelectionScreen.OnUserSelection 4", "TableSelectionScreen.ContinueButton");
        Assert.Contains("screen: TableScreen", shown);
        Assert.Contains("This TABLE is locked.", shown);
        // The price is built from CONTROLLER's piece count for table 4 times its cash cost per
        // piece, so the check follows those values. For example, 5 pieces at 100 each would read
        // "UNLOCK: 500".
        Assert.Contains("ItemLockedWarningPopup/unlockWithCashText: UNLOCK: " + CONTROLLER.TablesMaxProgressCount[4] * CONTROLLER.ONE_TABLE_PIECE_COST_IN_CASH, shown);
    }

    // A new player's tournaments and arcades are locked until enough matches are played.
    [Fact]
    public void LockedModesTellHowManyMatchesUnlockThem()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("Play 4 matches to unlock CHAMPIONSHIP TOURNAMENT!", Play.Do("MainScreen.Tournament 2"));
        // The championship message came in a popup that must be closed before the arcade button is
        // tried.
        string shown = Play.Do("BiggerSizeWarningPopup.CloseButton", "MainScreen.Challenges 0");
        Assert.Contains("Play 1 match to unlock MUTATORS ARCADE!", shown);
        Assert.Contains("screen: MainScreen", shown);
    }

    [Fact]
    public void ChallengeWithTooFewCoinsShowsTheShortfall()
    {
        Play.Veteran();
        // Coins are forced to 30 after the profile loads, so the expected shortfall is the fee
        // less 30. A fee of 50 would read "short of 20 Coins!".
        ProgressManager.instance.data.playerCredits = 30;
        string shown = Play.Do("MainScreen.Challenges 0", "LeagueScreen.DoneButton");
        Assert.Contains("LeagueScreen/GameModeText: MUTATORS ARCADE MATCH", shown);
        Assert.Contains("INSUFFICIENT FUNDS", shown);
        Assert.Contains("You are short of " + (GameManager.instance.FeeAmountToPay - 30) + " Coins!", shown);
        Assert.Contains("screen: LeagueScreen", shown);
    }

    [Fact]
    public void ArcadeChallengeStartsItsMatch()
    {
        Play.Veteran();
        // Challenge 2 is the rings arcade, the same index Arcade is given for the rings run.
        Assert.Contains("GameModeText: RINGS", Play.Do("MainScreen.Challenges 2"));
        Play.Do("LeagueScreen.DoneButton", "wait 4", "LocationSelectionScreen.ContinueButton", "TableSelectionScreen.ContinueButton");
        Assert.Contains("scene: GamePlay", Play.Do("PaddleConfiguratorScreen.ContinueButton", "wait 2"));
        Assert.Equal(GameManager.GameMode.Rings, GameManager.instance.gameMode);
    }

    /// <summary>
    /// Walks a veteran profile into arcade run number challenge, accepting the default location,
    /// table and paddle. It closes the in-game info popup and the boost card offer, then returns
    /// the score manager the run reports to.
    /// </summary>
    static ScoreManager Arcade(int challenge)
    {
        Play.Veteran();
        Play.Do("MainScreen.Challenges " + challenge, "LeagueScreen.DoneButton", "wait 4", "LocationSelectionScreen.ContinueButton",
                "TableSelectionScreen.ContinueButton", "PaddleConfiguratorScreen.ContinueButton", "wait 5", "IngameInfoPopup.CloseButton", "AddBoostCardPopup.addBoostCardsCloseBtn", "wait 5");
        return BallController.instance.scoreManagerScript;
    }

    // Plays as a person does until the run's last life is lost: a swipe as the ball comes to the racket (or waits for the serve);
    // counts the frames on which `hit` turns true, after `each` has run on the frame.
    static (int, string) RunToTheEnd(ScoreManager score, Func<bool> hit, Action each = null)
    {
        int hits = 0;
        bool was = false;
        // each runs before hit is read, so a change it makes shows on the same frame. Only a
        // false-to-true change adds to hits, so a contact lasting several frames counts once.
        Action<float> tick = dt => { each?.Invoke(); if (hit() && !was) hits++; was = hit(); };
        Transform ball = BallController.instance.ballList[0].transform;
        // The handler runs on every frame stepped inside Play.Do. The finally block detaches it
        // even when an assertion fails, so later runs do not keep counting.
        Loop.Tick += tick;
        try
        {
            // The loop runs at most 1500 steps, and stops as soon as the score reports the game
            // over. A step with no swipe waits 0.1 s.
            for (int i = 0, last = -10; i < 1500 && !score.GameOver; i++)
            {
                // A swipe is due when the ball is past z -1.2 with ballDirection 1 and more than
                // six steps have passed since the last swipe. last starts at -10, so a swipe can
                // fall on the very first step. After a swipe at step 20, the next can come at step
                // 27 at the earliest.
                bool due = ball.position.z < -1.2f && BallController.instance.ballList[0].ballDirection == 1 && i - last > 6;
                if (due) last = i;
                Play.Do(due ? "swipe 540 300 540 1200" : "wait 0.1");
            }
        }
        finally { Loop.Tick -= tick; }
        // The extra three seconds let the result screen come up. Its text is returned with the
        // count.
        return (hits, Play.Do("wait 3"));
    }

    // Each arcade run spawns its objects, the ball meets them in the game's own checks, and the run ends on its last life
    // with the time survived as its personal best: rings that the ball goes through (a green one adds seconds, a red one
    // costs a life), mutator pads that the ball lands on, towers that stand in the ball's way (here one is kept there).
    [Fact]
    public void RingsRunEndsOnItsLastLifeWithItsPersonalBest()
    {
        (int rings, string shown) = RunToTheEnd(Arcade(2), () => Object.FindObjectsOfType<Ring>().Any(r => r.ringCollisionState > 0));
        Assert.True(rings > 0);
        // Each arcade keeps its own best time, and this run's is read from the rings field.
        Ended(shown, ProgressManager.instance.data.highestRingPlayedTime);
    }

    [Fact]
    public void MutatorsRunEndsOnItsLastLifeWithItsPersonalBest()
    {
        ScoreManager score = Arcade(0);
        (int pads, string shown) = RunToTheEnd(score, () => score.MutatorModeSpawner.GetComponent<MutatorManager>().IsDisappeared);
        Assert.True(pads > 0);
        Ended(shown, ProgressManager.instance.data.highestMutatorPlayedTime);
    }

    [Fact]
    public void TowersRunEndsOnItsLastLifeWithItsPersonalBest()
    {
        ScoreManager score = Arcade(1);
        TowerSpawner towers = BallController.instance.towerSpawner;
        Ball ball = BallController.instance.ballList[0];
        (int hits, string shown) = RunToTheEnd(score, () => ball.isTowerCollisionOccured, () =>
        {
            // Only x is set to the ball's. Each tower keeps its height and its place along the
            // table but slides sideways into the ball's line.
            foreach (GameObject t in towers.otherSideTower.Concat(towers.playerSideTower))
                t.transform.position = new Vector3(ball.transform.position.x, t.transform.position.y, t.transform.position.z);
        });
        Assert.True(hits > 0);
        Ended(shown, ProgressManager.instance.data.highestTowerPlayedTime);
    }

    static void Ended(string shown, float best)
    {
        // The run must have ended by losing its lives, not by time or another exit.
        Assert.Equal(0, NwStopWatch.instance.nooflife);
        Assert.Contains("screen: ResultScreen", shown);
        // The expected text uses the game's own stopwatch format, so the check follows whatever
        // that formatting produces.
        Assert.Contains("PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(best) + "</b>", shown);
    }

    // The league screen, the country, then the qualifiers: 20 players in four pools, drawn from the game's names and countries.
    [Fact]
    public void ChampionshipDrawsItsPoolsTakesTheFeeAndStartsAQualifier()
    {
        Play.Veteran();
        Assert.Contains("TournamentTitleText: CHAMPIONSHIP TOURNAMENT", Play.Do("MainScreen.Tournament 2", "wait 2"));
        Assert.Contains("screen: TournamentCountySelectionScreen", Play.Do("TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4"));
        // Fee and coins are read before the country is confirmed, the step the credit check
        // expects to have charged the fee.
        int fee = GameManager.instance.FeeAmountToPay, coins = (int)ProgressManager.instance.data.playerCredits;
        string shown = Play.Do("TournamentCountySelectionScreen.SelectCountry 3", "TournamentCountySelectionScreen.NextButton", "wait 2");
        TM_Data t = ProgressManager.instance.data.tournamentData;
        Assert.Contains("screen: TQualifierMatchScreen", shown);
        Assert.Contains("YOU ARE IN POOL", shown);
        Assert.True(t.CQDSt);
        Assert.Equal(20, t.CQPLt.Count);
        // Country index 3 picked above is expected to be saved under this name.
        Assert.Equal("Andorra", t.CQPc);
        Assert.Equal(coins - fee, (int)ProgressManager.instance.data.playerCredits);
        Assert.Contains("scene: GamePlay", Play.Do("TQualifierMatchsScreen.NextScreenButton", "wait 2"));
        Assert.Equal(GameManager.GameMode.Championship, GameManager.instance.gameMode);
    }

    [Fact]
    public void KnockoutDrawsSixteenWithThePlayerAndStartsRoundOne()
    {
        Play.Veteran();
        Play.Do("MainScreen.Tournament 1", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4");
        string shown = Play.Do("TournamentCountySelectionScreen.SelectCountry 3", "TournamentCountySelectionScreen.NextButton", "wait 2");
        Assert.Contains("screen: KnockOutTournamentScreen", shown);
        Assert.Contains("YOU ARE IN ROUND OF 16", shown);
        Assert.Contains(": ANDORRA", shown);
        Assert.Equal(16, ProgressManager.instance.data.KnockOutData.KTPLt.Count);
        // The rivals are the bracket's entries with the player's own country taken out. That
        // country is found through KPC in the game's country index table.
        List<int> rivals = ProgressManager.instance.data.KnockOutData.KTPLt.FindAll(c => c != GameManager.instance.TCountryNameIndices[ProgressManager.instance.data.KnockOutData.KPC]);
        // The rivals are compared with a sorted copy, so a bracket filled in ascending index order
        // fails.
        Assert.NotEqual(rivals.OrderBy(c => c), rivals);   // drawn from the countries, not taken in the list's order
        Assert.Contains("scene: GamePlay", Play.Do("KnockOutTournamentScript.NextButton", "wait 2"));
        Assert.Equal(GameManager.GameMode.Knockout, GameManager.instance.gameMode);
    }

    // Blitz matches are played in order: a later one shows the game's warning, the first one starts.
    [Fact]
    public void BlitzPlaysItsMatchesInOrder()
    {
        Play.Veteran();
        Play.Do("MainScreen.Tournament 0", "wait 2", "TInfoPanel.NextScreen", "LeagueScreen.DoneButton", "wait 4");
        string shown = Play.Do("TournamentCountySelectionScreen.SelectCountry 3", "TournamentCountySelectionScreen.NextButton", "wait 2");
        Assert.Contains("screen: BlitzTournamentScreen", shown);
        Assert.Contains("MatchButtonText0: PLAY NOW", shown);
        // The blitz list holds 19 matches once the tournament starts.
        Assert.Equal(19, ProgressManager.instance.data.BlitzData.BMLst.Count);
        // Button 2 is the third match, which is out of order, so it raises a warning instead of a
        // match.
        Assert.Contains("popup: WarningPopUp", Play.Do("BlitzTournamentScript.MatchPlayButton 2"));
        Assert.Contains("scene: GamePlay", Play.Do("WarningMsg.CloseButton", "BlitzTournamentScript.MatchPlayButton 0", "wait 2"));
        Assert.Equal(GameManager.GameMode.Blitz, GameManager.instance.gameMode);
    }

    [Fact]
    public void WorldTourTakesItsFeeAndShowsTheStageBeforeTheMatch()
    {
        Play.Veteran();
        Play.Do("MainScreen.WonderWorldTour", "wait 2", "TInfoPanel.NextScreen");
        // Both values are read before the league screen's Done, the step the credit check expects
        // to have charged the fee.
        int fee = GameManager.instance.FeeAmountToPay, coins = (int)ProgressManager.instance.data.playerCredits;
        Assert.Contains("screen: WorldTourProgressScreen", Play.Do("LeagueScreen.DoneButton", "wait 4"));
        Assert.Equal(coins - fee, (int)ProgressManager.instance.data.playerCredits);
        string stage = Play.Do("WorldTourProgress.NextButton");
        Assert.Contains("popup: WorldTourNew", stage);
        Assert.Contains("WorldTourNew/StageTexts0: MATCH 1 - <b>QUICK MATCH</b>", stage);
        Assert.Contains("scene: GamePlay", Play.Do("WorldTourMatchInfoPopup.ProceedToMatch", "wait 2"));
        Assert.Equal(GameManager.GameMode.WorldTour, GameManager.instance.gameMode);
        // The world tour's first stage plays on table 0, whatever table was saved before.
        Assert.Equal(0, ProgressManager.instance.data.userSelection.TblIndx);
    }

    // Revenge needs a signed-in player: a guest is asked to sign in, a signed-in player must pick an opponent.
    [Fact]
    public void RevengeAsksAGuestToSignIn()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("WarningPopUp/WarningText: Sign in to access these features.", Play.Do("MainScreen.Revenge"));
        // Setting the login type to its own account is enough here for the Revenge button to open
        // its screen.
        ProgressManager.instance.data.LoginType = (int)DynamoDBInitializerScript.LoginTypes.OwnAccount;
        Assert.Contains("screen: RevengeScreen", Play.Do("WarningMsg.CloseButton", "MainScreen.Revenge"));
        // Next with no opponent chosen keeps the player on the screen with this prompt.
        Assert.Contains("Select a player to continue!", Play.Do("RevengeMatchScreen.nextBtn"));
    }
}
