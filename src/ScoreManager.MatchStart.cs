/*
 * Prepares the start of a match: it freezes play when the scene transition ends, chooses the
 * opening popup or resume countdown, sizes the instruction banner to its text, records last-played
 * timestamps and used items in saved progress, and turns on the spawner and arcade stopwatch for
 * the selected mode. PauseTheGameUntilStartOfGame runs as a one-shot handler of
 * GameManager.onTransitionComplete. InitGameMode resets savedArcadeTime and savedArcadeNoOfLife,
 * and PauseTheGameUntilStartOfGame later passes them to NwStopWatch.startWithTime. A fresh arcade
 * run therefore starts its stopwatch at zero time with the initial life count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using static BoosterManager;

public partial class ScoreManager : MonoBehaviour
{
    #region Game-Methods
    private void PauseTheGameUntilStartOfGame()
    {
        // The handler removes itself first, so it runs once for each subscription even if the
        // transition event fires again later.
        GameManager.onTransitionComplete -= PauseTheGameUntilStartOfGame;
        GameManager.instance.IsTransistionComplete = true;
        // A time scale of zero stops scaled time and coroutines that wait on it. The static pause
        // flag separately tells the ball controller to stop.
        Time.timeScale = 0f;
        BallController.IS_GAME_PAUSED = true;
        if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
        {
            if (!GameOver)
            {
                // A fresh match goes through onboarding or the info popup. A resumed match goes
                // through the boost-card popup or the resume countdown.
                if (!isResumedGame)
                {
                    GameManager.instance.IsCloseBtnDisabled = false;
                    // The info popup appears only when onboarding shows nothing. In arcade modes
                    // it is closed again at once through its own CloseButton, so its close logic
                    // still runs.
                    if (!OnBoarding.instance.showTheOnBoardingPopup())
                    {
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.IngameInfoPopup);
                        if (GameManager.Packinstance.isArcadeMode())
                            GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.IngameInfoPopup].gameObject.GetComponent<IngameInfoPopup>().CloseButton();
                    }
                }
                else
                {
                    // A resumed non-arcade match that stopped between sets offers the boost-card
                    // popup. That means at least one set is finished and the next one has not
                    // started. Every other resumed case goes straight to the resume timer.
                    if (!isStartedTheSet && NumSetsCompleted > 0 && !GameManager.Packinstance.isArcadeMode())
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.AddBoostCardPopup);
                    else
                    {
                        // Time is frozen again right before the countdown, so play stays paused
                        // until CallResumeTimer lets it continue.
                        Time.timeScale = 0f;
                        BallController.IS_GAME_PAUSED = true;       
                        CallResumeTimer();
                    }
                }
            }
            // The gameplay screen animation runs for every non-tutorial mode, even when the match
            // is already over.
            ballController.gameplayScreen.screenAnimation();
        }
        else
        {
            // The tutorial skips the popup choice and only re-enables the close button and asks
            // for onboarding.
            GameManager.instance.IsCloseBtnDisabled = false;
            OnBoarding.instance.showTheOnBoardingPopup();
        }

        // In arcade modes the stopwatch continues from the saved elapsed time and lives. After
        // InitGameMode these are 0 and CONTROLLER.ARCADE_INITIAL_LIFES.
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            NwStopWatch.instance.startWithTime(savedArcadeTime, savedArcadeNoOfLife);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            NwStopWatch.instance.startWithTime(savedArcadeTime, savedArcadeNoOfLife);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers && NwStopWatch.instance != null)
        {
            NwStopWatch.instance.startWithTime(savedArcadeTime, savedArcadeNoOfLife);
        }

        // An arcade match with no lives left ends at once instead of waiting for play. An example
        // is a resumed run that was saved at zero lives.
        if (GameManager.Packinstance.isArcadeMode() && NwStopWatch.instance.nooflife == 0)
            arcadeGameOver();        
    }

    private void updateInstructionBGDimensionsWRTText()
    {
        StopCoroutine(updateBGDimensions());
        // The background is resized in a coroutine, so the work can wait for the text layout to
        // update.
        StartCoroutine(updateBGDimensions());
    }

    IEnumerator updateBGDimensions()
    {
        // Waiting one frame lets the text's RectTransform take its new size before that size is
        // read.
        yield return null;
        Vector2 dimensions = instructionText.GetComponent<RectTransform>().sizeDelta;
        // The text size gets 50 units of padding in width and 20 in height.
        dimensions.x += 50f;
        dimensions.y += 20f;
        // Example: text of 400×30 becomes 450×50, and because x is under 500 the image is Sliced.
        // Text of 600×30 becomes 650×50 and is Simple. Text of 600×50 becomes 650×70, and because
        // y is over 60 it is Sliced.
        if (dimensions.x < 500f || dimensions.y > 60f)
        {
            InstructionBG.type = Image.Type.Sliced;
        }
        else
        {
            InstructionBG.type = Image.Type.Simple;
        }
        InstructionBG.GetComponent<RectTransform>().sizeDelta = dimensions;
    }

    /// <summary>
    /// Stores the current local time as a string in the timestamp slot for the active mode. The
    /// slots run from 0 to 9, one per mode.
    /// </summary>
    void LoadPlayedTimeStampToCurrent()
    {
        switch (GameManager.instance.gameMode)
        {
            case GameManager.GameMode.Towers:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[4] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.Rings:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[3] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.Championship:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[5] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            // Coop matches record no timestamp. The same is true for any mode not listed in this
            // switch.
            case GameManager.GameMode.CoopMode:
                break;
            case GameManager.GameMode.Exhibition:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[1] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.Mutators:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[2] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.QuickMatch:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[0] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.WorldTour:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[8] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.Blitz:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[7] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.Knockout:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[6] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
            case GameManager.GameMode.Revenge:
                ProgressManager.instance.data.LocalNotifyDetails.GMdLastPlayedTimeStamp[9] = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                break;
        }
    }

    /// <summary>
    /// Stamps the current time on the chosen location, table, paddle shape, material and sticker.
    /// It also adds their indices to the played lists. This happens only for new matches outside
    /// World Tour, so resuming a match does not count it twice.
    /// </summary>
    void PlayerPlayedDetails()
    {
        if (!GameManager.instance.resumeMatch && GameManager.instance.gameMode != GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.LctnLstPlydTimeStmp[GameManager.instance.LocationIndex] = Convert.ToString(GameManager.instance.local_CurrentTime());
            ProgressManager.instance.data.TbleLstPlydTimeStmp[GameManager.instance.TableIndex] = Convert.ToString(GameManager.instance.local_CurrentTime());
            ProgressManager.instance.data.PdleShpsLstPlydTimeStmp[ProgressManager.instance.data.userSelection.RktShpIndx] = Convert.ToString(GameManager.instance.local_CurrentTime());
            ProgressManager.instance.data.PdleMrlLstPlydTimeStmp[ProgressManager.instance.data.userSelection.MtrlIndx] = Convert.ToString(GameManager.instance.local_CurrentTime());
            ProgressManager.instance.data.PdleStkrLstPlydTimeStmp[ProgressManager.instance.data.userSelection.PdlStkrIndx] = Convert.ToString(GameManager.instance.local_CurrentTime());
            // The Contains check keeps each index in the played lists only once, however many
            // matches use it.
            if (!ProgressManager.instance.data.plyrPlydLctnIndcs.Contains(GameManager.instance.LocationIndex))
                ProgressManager.instance.data.plyrPlydLctnIndcs.Add(GameManager.instance.LocationIndex);
            if (!ProgressManager.instance.data.plyrPlydTbleIndcs.Contains(GameManager.instance.TableIndex))
                ProgressManager.instance.data.plyrPlydTbleIndcs.Add(GameManager.instance.TableIndex);
            if (!ProgressManager.instance.data.plyrUsdRcktShpsIndcs.Contains(ProgressManager.instance.data.userSelection.RktShpIndx))
                ProgressManager.instance.data.plyrUsdRcktShpsIndcs.Add(ProgressManager.instance.data.userSelection.RktShpIndx);
            if (!ProgressManager.instance.data.plyrUsdRcktMtrlsIndcs.Contains(ProgressManager.instance.data.userSelection.MtrlRbrIndx))
                ProgressManager.instance.data.plyrUsdRcktMtrlsIndcs.Add(ProgressManager.instance.data.userSelection.MtrlRbrIndx);
            if (!ProgressManager.instance.data.plyrUsdRcktStkrsIndcs.Contains(ProgressManager.instance.data.userSelection.PdlStkrIndx))
                ProgressManager.instance.data.plyrUsdRcktStkrsIndcs.Add(ProgressManager.instance.data.userSelection.PdlStkrIndx);
        }
    }


    /// <summary>
    /// When isBoostExpired is false, the selected boost cards are dropped. When it is true, the
    /// list is left untouched.
    /// </summary>
    public void DisableBoostcardAfterExpiry(bool isBoostExpired = false)
    {
        if (!isBoostExpired)
        {
            userSelectedBoostCards.Clear();
            // A new list is assigned after clearing it. Any other reference to the old list sees
            // it empty and does not share later additions.
            userSelectedBoostCards = new List<BoosterManager.BoosterCard>();
        }
    }

    /// <summary>
    /// Returns true only when World Tour is running a Towers round. Standalone Towers returns
    /// false.
    /// </summary>
    bool isWorldTourTower()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Towers)
            return true;
        return false;
    }
    bool isWorldTourMutator()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators)
            return true;
        return false;
    }

    /// <summary>
    /// Initializing gamemode and related spawnmanager
    /// </summary>
    void InitGameMode()
    {
        // Towers and World Tour Towers both enable the tower spawner. Only standalone Towers also
        // hides the opponent side and the target circles and sets up the arcade timer and lives.
        if (GameManager.instance.gameMode == GameManager.GameMode.Towers || isWorldTourTower())
        {
            TowerModeSpawner.SetActive(true);
            if (!isWorldTourTower())
            {
                BallController.instance.gameplayScreen.gameObjOpponentSide.SetActive(false);
                BallController.instance.gameplayScreen.gameObjUserSideBigCircle.SetActive(false);
                BallController.instance.gameplayScreen.gameObjUserSideSmallCircle.SetActive(false);

                //init saved elapsed time for arcade
                savedArcadeTime = 0;
                // Arcade progress starts fresh here. These values are what
                // PauseTheGameUntilStartOfGame hands to the stopwatch.
                savedArcadeNoOfLife = CONTROLLER.ARCADE_INITIAL_LIFES;

                ballController.objStopWatch.SetActive(true);
                ballController.objArcadeLifePanel.SetActive(true);

                // The stopwatch singleton is looked up under the stopwatch object only if it is
                // not already set. The life icons are created only when one is found.
                if (NwStopWatch.instance == null)
                    NwStopWatch.instance = ballController.objStopWatch.GetComponentInChildren<NwStopWatch>();

                if (NwStopWatch.instance != null)
                    NwStopWatch.instance.createLifeObjs();
            }

        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            // Rings mode always runs as a standalone arcade mode. It hides the standard court
            // markers and starts the game immediately.
            BallController.instance.gameplayScreen.gameObjOpponentSide.SetActive(false);
            BallController.instance.gameplayScreen.gameObjUserSideBigCircle.SetActive(false);
            BallController.instance.gameplayScreen.gameObjUserSideSmallCircle.SetActive(false);
            RingModeSpawner.SetActive(true);
            StartGame();
            // The ring countdown starts at its maximum, and both score labels are blanked because
            // Rings mode shows no point score.
            ringTimer = maxRingTime;
            ringMode = true;
            PlayerScoreText.text = string.Empty;
            AiScoreText.text = string.Empty;

            //init saved elapsed time for arcade
            savedArcadeTime = 0;
            savedArcadeNoOfLife = CONTROLLER.ARCADE_INITIAL_LIFES;

            ballController.objStopWatch.SetActive(true);
            ballController.objArcadeLifePanel.SetActive(true);

            if (NwStopWatch.instance == null)
                NwStopWatch.instance = ballController.objStopWatch.GetComponentInChildren<NwStopWatch>();

            // Unlike the Towers branch, this call has no null check, so the stopwatch object must
            // contain an NwStopWatch component.
            NwStopWatch.instance.createLifeObjs();
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || isWorldTourMutator())
        {
            MutatorModeSpawner.SetActive(true);
            // World Tour Mutators only enables the mutator spawner. Standalone Mutators also gets
            // the arcade timer, lives and hidden court markers.
            if (!isWorldTourMutator())
            {
                BallController.instance.gameplayScreen.gameObjOpponentSide.SetActive(false);
                BallController.instance.gameplayScreen.gameObjUserSideBigCircle.SetActive(false);
                BallController.instance.gameplayScreen.gameObjUserSideSmallCircle.SetActive(false);
                //init saved elapsed time for arcade
                savedArcadeTime = 0;
                savedArcadeNoOfLife = CONTROLLER.ARCADE_INITIAL_LIFES;

                ballController.objStopWatch.SetActive(true);
                ballController.objArcadeLifePanel.SetActive(true);

                if (NwStopWatch.instance == null)
                    NwStopWatch.instance = ballController.objStopWatch.GetComponentInChildren<NwStopWatch>();

                NwStopWatch.instance.createLifeObjs();
            }
        }
    }
    #endregion
}
