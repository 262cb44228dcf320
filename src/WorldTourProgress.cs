/*
 * Drives the world tour map: seven locations, each with three stages, make 21 slots, and a slot's
 * number is its location's position in the shuffled tour order times three plus its stage. The
 * tour's lasting state lives in ProgressManager's worldTourData: the shuffled location list, the
 * worldTourUnlocks records of unlocked stages, the fees paid per location and the total star
 * count. UnlockLocations rebuilds every visual from that state and picks the stage to play next.
 * WinORLose records a match result, adds newly reached stages and then calls UnlockLocations
 * again. NextButton charges the location fee once, through a coin countdown animation, before
 * opening the match popup.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections.Concurrent;

public class WorldTourProgress : Screens
{
    /// <summary>
    /// Arrays indexed by display position (0 to 6, the order in worldTourLocationsList), except the
    /// sprite arrays, which are indexed by location ID.
    /// </summary>
    public Image[] LocationLogos;
    public Sprite[] LocationLogosSprites;
    public Text[] locationDisplayNames;
    public Sprite[] LocationGreyLogosSprites;
    public GameObject[] RequiresStarsText;
    public GameObject[] LockImages;
    public LockAnimation[] lockAnimScript;
    /// <summary>
    /// Stage within the current location (0 to 2) while UnlockLocations walks the 21 slots; reset
    /// to 0 after every third slot.
    /// </summary>
    int stage;

    public GameObject WarningTextDisplayBG;
    public Text stageCompletedOrCompletePrevTextDisplay;
    public Sprite DottedDownArrow;
    public Sprite ContinousDownArrow;

    public Text StarCountDisplayText;

    public Sprite RedRound;
    public Sprite greyRound;
    public Image[] UnLockedPlaces;
    /// <summary>
    /// Holds the three star images shown for one location, one per stage, at StarSet[0] to
    /// StarSet[2].
    /// </summary>
    [System.Serializable]
    public struct LocationStars
    {
        public Image[] StarSet;
    }
    public Sprite GainedStar;
    public Sprite GreyStar;
    public Sprite greenBtn;
    public Sprite yellowBtn;
    /// <summary>
    /// One entry per display position; UnlockLocations and WinORLose index it as
    /// StarSets[position].StarSet[stage].
    /// </summary>
    public LocationStars[] StarSets;
    public GameObject MatchWinOrLoseSection;
    public Button NextBtn;
    /// <summary>
    /// Slot numbers 0 to 20 that have no worldTourUnlocks record yet; WinORLose rebuilds it on
    /// every call.
    /// </summary>
    List<int> RemainingLockList = new List<int>();
    /// <summary>
    /// One unlocked stage. stars is 0 or 1, isPlayedOnce marks a finished match, isSkipped marks a
    /// lost match that will not be replayed, CmpltdVideoTrail marks that the single video replay
    /// offer for this stage has been used, and stage2Mode (0 or 1) is set for stage 1 records.
    /// </summary>
    [System.Serializable]
    public struct tourStageProgress
    {
        public int locationID, stageID, stars, stage2Mode;
        public bool isPlayedOnce, CmpltdVideoTrail, isSkipped;
    }
    List<int> completeLocationsList = new List<int>();
    string[] locationNames = { "TAJ", "ROME", "PERU", "BRAZIL", "CHINA", "JORDAN", "MEXICO" };
    public Image[] ArrowObjects;
    /// <summary>
    /// selectedlocationID and selectedlocationstageID name the stage to play next; UnlockLocations
    /// sets them and NextButton, WinORLose and the video handlers read them.
    /// </summary>
    int selectedlocationstageID, prevselectedlocationindex, prevselectedlocationstageID, selectedlocationID, prevselectedlocationID;
    public GameObject RestartTournamentBtn, PopuBG, WatchVideoBG, WatchBtn, AvailabilityBtns;
    public Text StatusText;
    public GameObject VideoUnAvailabilityTextObj;
    public GameObject PlayingVideoBG;
    public GameObject HereObj;
    /// <summary>
    /// Unlocked stages that still count toward possible stars: stages never played, plus lost
    /// stages that are not skipped.
    /// </summary>
    int RemainingToPlay;
    public GameObject TournamentResultDisplayBG;
    public Text TournamentResultText;

    /// <summary>
    /// Base step in seconds for the opening animation; each location pops in 0.4 s after the
    /// previous one.
    /// </summary>
    float duration = 0.2f;

    public GameObject screenHolder;
    /// <summary>
    /// Rebuilds the screen each time it is shown, unless a match is pending resume, in which case
    /// only the pending match popup is opened.
    /// </summary>
    private void OnEnable()
    {
        coinShineScript.enabled = true;
        screenBG.SetActive(false);
        resetCoins();
        HereObj.SetActive(ProgressManager.instance.data.UnlockAll);
        if (ProgressManager.instance.data.worldTourData.RsmData.isPending)
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup);
        }
        else
        {
            PopuBG.SetActive(false);
            WatchVideoBG.SetActive(false);
            PlayingVideoBG.SetActive(false);
            MatchWinOrLoseSection.SetActive(false);
            // The first time the tour is opened, or after a restart, the order is shuffled and the
            // first location's three stages are unlocked.
            if (!ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted)
            {
                ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = true;
                ShuffleLocationsInRandomOrder();
            }

            RestartTournamentBtn.SetActive(false);
            TournamentResultDisplayBG.SetActive(false);
            UnlockLocations();
            // Passes the location index mapped from the selected location ID, so the chosen
            // location follows whatever UnlockLocations picked as current.
            GameManager.Locationinstance.UserSelection(CONTROLLER.WorldTourLocationIndices[selectedlocationID]);

            // Resets the animation counters used by FillArrow and related code so a new showing
            // starts from the first item.
            index = 0;
            AnimStge = 0;
            AnimLIndex = 0;
        }

        screenAnimation();

        // Restores the fee amount from the resume data so the charged amount survives leaving and
        // reopening the screen.
        GameManager.instance.FeeAmountToPay = ProgressManager.instance.data.worldTourData.RsmData.GameFeePaid;

    }

    int outLocationSelected, outTableSelected, recentUnlockedLocationDisplayIndex;
    Sequence sequence;
    Sequence Sqnce;
    public GameObject[] gameObjStages, gameObjStatagesButtons;
    int fillIndex;
    /// <summary>
    /// Hides every stage panel, button and logo, then scales them back in with a staggered DOTween
    /// sequence while the arrows fill one by one.
    /// </summary>
    private void screenAnimation()
    {
        for (byte i = 0; i < gameObjStages.Length; i++)
        {
            gameObjStages[i].transform.localScale = Vector3.zero;
            gameObjStatagesButtons[i].transform.localScale = Vector3.zero;
            LocationLogos[i].transform.localScale = Vector3.zero;
            if (i < ArrowObjects.Length)
            {
                ArrowObjects[i].fillAmount = 0;
            }
        }
        sequence = DOTween.Sequence();

        for (byte i = 0; i < gameObjStages.Length; i++)
        {
            // Location i starts at 0.01 + 0.4·i seconds, and its button and logo start 0.2 s
            // later; for example location 3 starts at 1.21 s and its button at 1.41 s.
            sequence.Insert(0.01f + i * (duration * 2), gameObjStages[i].transform.DOScale(Vector3.one, (duration * 2)));
            sequence.Insert(0.01f + i * (duration * 2) + duration, gameObjStatagesButtons[i].transform.DOScale(Vector3.one, (duration * 2)));
            sequence.Insert(0.01f + i * (duration * 2) + duration, LocationLogos[i].transform.DOScale(Vector3.one, (duration * 2)));
        }
        // Runs on unscaled time so the animation still plays when Time.timeScale is 0.
        sequence.SetUpdate(true);

        fillIndex = 0;
        // Arrow filling begins after 0.4 s, and the lock shake after 0.8 s, so both start once the
        // first panels are visible.
        Invoke("increaseTheImageFillAmount", duration * 2);
        StartCoroutine(showLockAnimation(duration * 4));
    }

    /// <summary>
    /// After the delay, plays the locked shake on every lock icon that is showing.
    /// </summary>
    System.Collections.IEnumerator showLockAnimation(float delayTime)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        // Reallocates the cache if it is missing or shorter than LockImages; the loop below then
        // fills any null entry from the lock object's own component.
        if (lockAnimScript == null || lockAnimScript.Length < LockImages.Length)
        {
            lockAnimScript = new LockAnimation[LockImages.Length];
        }
        for (int i = 0; i < LockImages.Length; i++)
        {
            if (lockAnimScript[i] == null)
            {
                lockAnimScript[i] = LockImages[i].GetComponent<LockAnimation>();
            }
            if (LockImages[i].activeSelf)
            {
                lockAnimScript[i].startLockedAnimation(0);
            }
        }
    }

    /// <summary>
    /// Fills the arrows in order through an Invoke chain: each call adds 0.1 to the current arrow
    /// and schedules itself again 0.04 s later, so one arrow takes about ten calls.
    /// </summary>
    void increaseTheImageFillAmount()
    {
        if (fillIndex != -1)
        {
            if (ArrowObjects[fillIndex].fillAmount < 1)
            {
                ArrowObjects[fillIndex].fillAmount += 0.1f;
            }
            if (ArrowObjects[fillIndex].fillAmount >= 1)
            {
                if (fillIndex < ArrowObjects.Length - 1)
                {
                    fillIndex++;
                }
                else
                {
                    // -1 marks that every arrow is full; the next call then does nothing and
                    // schedules nothing, which ends the chain.
                    fillIndex = -1;
                }
            }
            Invoke("increaseTheImageFillAmount", duration * 2 / 10);
        }
    }



    /// <summary>
    /// Starts a fresh tour: clears the resume flags, fees, counters and per-stage scores, draws a
    /// new random order and unlocks the first location's three stages.
    /// </summary>
    void ShuffleLocationsInRandomOrder()
    {
        int index = 0;
        // Clears any pending resume and any queued unlock animation, since both refer to the old
        // tour.
        ProgressManager.instance.data.worldTourData.RsmData.isPending = false;
        ProgressManager.instance.data.worldTourNewStageUnlockedID = -1;

        completeLocationsList.Clear();
        ProgressManager.instance.data.worldTourData.paidFees.Clear();
        // Seven locations; paidFees gets one zero per display position.
        for (int i = 0; i < 7; i++)
        {
            completeLocationsList.Add(i);
            ProgressManager.instance.data.worldTourData.paidFees.Add(0);
        }

        ProgressManager.instance.data.worldTourData.worldTourLocationsList.Clear();
        // Draws locations at random without replacement; each pick is removed from the pool, so
        // the result holds each ID 0 to 6 exactly once.
        while (completeLocationsList.Count > 0)
        {
            index = UnityEngine.Random.Range(0, completeLocationsList.Count);
            ProgressManager.instance.data.worldTourData.worldTourLocationsList.Add(completeLocationsList[index]);
            completeLocationsList.RemoveAt(index);
        }
        ProgressManager.instance.data.worldTourData.worldTourUnlocks.Clear();
        ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount = 0;
        ProgressManager.instance.data.worldTourData.UsdVdChncsTPly = 0;
        ProgressManager.instance.data.worldTourData.OpntWnStsCnt = 0;
        ProgressManager.instance.data.worldTourData.OpntOvrAlPntsCnt = 0;
        ProgressManager.instance.data.worldTourData.isBstCrdActvtd = false;

        ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt.Clear();
        ProgressManager.instance.data.worldTourData.RsmData.OScoreInEchSt.Clear();

        tourStageProgress temp;
        temp = new tourStageProgress();

        // The first location in the new order gets all three stages unlocked right away, written
        // as records 0, 1 and 2 of worldTourUnlocks.
        temp.locationID = ProgressManager.instance.data.worldTourData.worldTourLocationsList[0];
        temp.stageID = 0;
        temp.stars = 0;
        temp.isPlayedOnce = false;
        ProgressManager.instance.data.worldTourData.worldTourUnlocks.Add(temp);

        temp.locationID = ProgressManager.instance.data.worldTourData.worldTourLocationsList[0];
        temp.stageID = 1;
        temp.stars = 0;
        temp.isPlayedOnce = false;
        // Stage 1 gets a random mode, 0 or 1.
        temp.stage2Mode = UnityEngine.Random.Range(0, 2);
        ProgressManager.instance.data.worldTourData.worldTourUnlocks.Add(temp);

        // temp is reused, so this stage 2 record carries the same stage2Mode value as the stage 1
        // record above.
        temp.locationID = ProgressManager.instance.data.worldTourData.worldTourLocationsList[0];
        temp.stageID = 2;
        temp.stars = 0;
        temp.isPlayedOnce = false;
        ProgressManager.instance.data.worldTourData.worldTourUnlocks.Add(temp);

        // The first location counts as paid, so NextButton charges no entry fee for it.
        ProgressManager.instance.data.worldTourData.paidFees[0] = 1;

        // Picks a new location to unlock when none is chosen or the chosen one is already
        // unlocked, and only while fewer than 16 locations are unlocked.
        if (ProgressManager.instance.data.worldTourData.choseLocationToUnlock < 0 || ProgressManager.instance.data.locationsUnlocked.Contains(ProgressManager.instance.data.worldTourData.choseLocationToUnlock))
        {
            if (ProgressManager.instance.data.locationsUnlocked.Count < 16)
            {
                ProgressManager.instance.data.worldTourData.choseLocationToUnlock = GameManager.Packinstance.GetLocationRandomIndex(true, true);
            }
        }

        // Saves the new tour remotely right after it is built.
        DynamoDBInitializerScript.instance.CallPutWorldTourData();
    }

    int AnimStge, AnimLIndex;

    int locationindex, index;

    /// <summary>
    /// Redraws all 21 slots from the saved state, picks the next stage to play, counts the stages
    /// left and decides whether the tour is won or lost. WinORLose, the video handlers and
    /// BackButton call it again after each change.
    /// </summary>
    void UnlockLocations()
    {
        stage = 0;
        locationindex = 0;
        RemainingToPlay = 0;
        bool isTournamentCompleted = false;
        // First pass: shows each slot's star holder by comparing the total stars with that slot's
        // threshold in starsRequired.
        for (int i = 0; i < 21; i++)
        {
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= GameManager.instance.starsRequiredData.starsRequired[i])
            {
                StarSets[locationindex].StarSet[stage].gameObject.SetActive(true);

                // A location's lock state is decided by its third slot. For example, slot 5 is
                // position 1, stage 2, so position 1 shows as unlocked only when the stars reach
                // starsRequired[5].
                if ((i + 1) % 3 == 0)
                {
                    StarSets[locationindex].StarSet[1].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -114.5f);
                    UnLockedPlaces[locationindex].sprite = RedRound;
                    LockImages[locationindex].SetActive(false);
                    LocationLogos[locationindex].sprite = LocationLogosSprites[ProgressManager.instance.data.worldTourData.worldTourLocationsList[locationindex]];
                    RequiresStarsText[locationindex].SetActive(false);

                }
            }
            else
            {
                StarSets[locationindex].StarSet[stage].gameObject.SetActive(false);

                // A locked location shows a single small grey star at StarSet[1], moved aside and
                // scaled to 0.85, in place of the three stars.
                if ((i + 1) % 3 == 0)
                {
                    StarSets[locationindex].StarSet[1].gameObject.SetActive(true);
                    StarSets[locationindex].StarSet[1].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(44, -109.5f);
                    StarSets[locationindex].StarSet[1].sprite = GreyStar;
                    StarSets[locationindex].StarSet[1].gameObject.GetComponent<RectTransform>().localScale = Vector2.one * 0.85f;
                    UnLockedPlaces[locationindex].sprite = greyRound;
                    LocationLogos[locationindex].sprite = LocationGreyLogosSprites[ProgressManager.instance.data.worldTourData.worldTourLocationsList[locationindex]];
                    LockImages[locationindex].SetActive(true);
                    RequiresStarsText[locationindex].SetActive(true);
                }

            }
            stage += 1;

            // Closing step for each location: sets the localized name, resizes the logo and shows
            // the default green button with the stage frame hidden. The second pass below then
            // highlights the current location.
            if ((i + 1) % 3 == 0)
            {
                int _locationID = CONTROLLER.WorldTourLocationIndices[ProgressManager.instance.data.worldTourData.worldTourLocationsList[locationindex]];
                locationDisplayNames[locationindex].text = LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.LocationNames[_locationID]));
                LocationLogos[locationindex].SetNativeSize();
                DisplayArrows(locationindex);


                gameObjStages[locationindex].GetComponent<Image>().enabled=false;
                gameObjStatagesButtons[locationindex].GetComponent<Image>().sprite = greenBtn;
                locationindex += 1;
                stage = 0;
            }
        }
        // Second pass: styles the stars of each unlocked stage and finds the stage to play next.
        tourStageProgress temp;
        temp = new tourStageProgress();
        for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
        {
            temp = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
            int index = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(temp.locationID);
            // Converts the record back to its slot number, for example position 2, stage 1 gives
            // slot 7.
            int indexValue = index * 3 + temp.stageID;
            if (temp.stars > 0)
            {
                StarSets[index].StarSet[temp.stageID].sprite = GainedStar;
                StarSets[index].StarSet[temp.stageID].GetComponent<RectTransform>().localScale = Vector2.one;
                // A star on slot 20 (the last stage of the last location) wins the tour.
                if (indexValue == 20)
                {
                    TournamentComplete(true);
                    isTournamentCompleted = true;
                }
            }
            else
            {
                StarSets[index].StarSet[temp.stageID].sprite = GreyStar;
                StarSets[index].StarSet[temp.stageID].GetComponent<RectTransform>().localScale = Vector2.one * 0.85f;

                // An unplayed stage becomes the current one only if the slot before it in tour
                // order has a star or was played; slot 0 has no predecessor and is always
                // playable.
                if (!temp.isPlayedOnce)
                {
                    if (indexValue > 0)
                    {
                        int loc = ProgressManager.instance.data.worldTourData.worldTourLocationsList[(indexValue - 1) / 3];
                        int stage = (indexValue - 1) % 3;

                        tourStageProgress tourStageProgress;
                        tourStageProgress = new tourStageProgress();
                        for (int j = 0; j < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; j++)
                        {
                            tourStageProgress = ProgressManager.instance.data.worldTourData.worldTourUnlocks[j];
                            if (loc == tourStageProgress.locationID && tourStageProgress.stageID == stage)
                            {
                                if (tourStageProgress.stars > 0 || tourStageProgress.isPlayedOnce)
                                {
                                    UnLockedPlaces[index].sprite = RedRound;
                                    LocationLogos[index].sprite = LocationLogosSprites[temp.locationID];
                                    selectedlocationID = temp.locationID;
                                    selectedlocationstageID = temp.stageID;


                                    gameObjStages[index].GetComponent<Image>().enabled = true;
                                    gameObjStatagesButtons[index].GetComponent<Image>().sprite = yellowBtn;
                                }
                                else
                                {
                                    // If the predecessor is the last stage of the previous
                                    // location and is still unplayed, this location stays locked.
                                    // If both slots are in the same location, its look is left as
                                    // it is.
                                    if (index != ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(loc))
                                    {
                                        UnLockedPlaces[index].sprite = greyRound;
                                        LocationLogos[index].sprite = LocationGreyLogosSprites[temp.locationID];
                                        LockImages[index].SetActive(true);
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        UnLockedPlaces[index].sprite = RedRound;
                        LocationLogos[index].sprite = LocationLogosSprites[temp.locationID];
                        selectedlocationID = temp.locationID;
                        selectedlocationstageID = temp.stageID;


                        gameObjStages[index].GetComponent<Image>().enabled = true;
                        gameObjStatagesButtons[index].GetComponent<Image>().sprite = yellowBtn;
                    }
                    // Every unplayed unlocked stage counts as remaining, whether or not it is the
                    // current one.
                    RemainingToPlay++;

                    // Arrows for the first two locations (slots 0 to 5) are switched to the dotted
                    // look while a stage there is unplayed.
                    if (indexValue < 6)
                    {
                        ArrowObjects[index].sprite = DottedDownArrow;
                    }

                }
                else
                {
                    // A lost stage still counts as remaining unless it was skipped, which leaves
                    // the video replay path open.
                    if (!temp.isSkipped)
                    {
                        RemainingToPlay++;
                    }
                    // Losing slot 20 without a star ends the tour as lost.
                    if (indexValue == 20)
                    {
                        TournamentComplete(false);
                        isTournamentCompleted = true;
                    }

                }

            }
            LocationLogos[index].SetNativeSize();

        }
        // Finds the first slot whose threshold is above the current stars. If no slot qualifies it
        // stays 0.
        int toCompareStars = 0;
        for (int i = 0; i < 21; i++)
        {
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount < GameManager.instance.starsRequiredData.starsRequired[i])
            {
                toCompareStars = i;
                break;
            }
        }


        StarCountDisplayText.text = ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount + " / 21 STARS COLLECTED";
        // The tour is lost when nothing is left to play and fewer than 14 stars were earned, or
        // when even winning every remaining stage cannot reach the next threshold. For example,
        // with 5 stars, 1 stage left and a next threshold of 7, 5 + 1 < 7 shows the restart
        // button.
        if (RemainingToPlay <= 0 && ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount < 14)
        {
            RestartTournamentBtn.SetActive(true);
            TournamentComplete(false);
            isTournamentCompleted = true;
        }
        else
        {
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount + RemainingToPlay < GameManager.instance.starsRequiredData.starsRequired[toCompareStars])
            {
                RestartTournamentBtn.SetActive(true);
                TournamentComplete(false);
                isTournamentCompleted = true;
            }
        }
        // When the current stage is not the first of its location and the tour is still running,
        // the Next flow starts on its own.
        if(selectedlocationstageID !=0 && !isTournamentCompleted)
        {
            NextButton();
        }
        // A stage 0 unlock queued by WinORLose plays the unlock animation once. The flag is
        // cleared first, the location is drawn locked, and after 1 s the lock animation runs; 1.5
        // s later updateAfterUnlock shows the location unlocked.
        if (selectedlocationstageID == 0 && ProgressManager.instance.data.worldTourNewStageUnlockedID > -1)
        {
            ProgressManager.instance.data.worldTourNewStageUnlockedID = -1;
            NextBtn.interactable = false;
            recentUnlockedLocationDisplayIndex = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(selectedlocationID);

            UnLockedPlaces[recentUnlockedLocationDisplayIndex].sprite = greyRound;
            LocationLogos[recentUnlockedLocationDisplayIndex].sprite = LocationGreyLogosSprites[ProgressManager.instance.data.worldTourData.worldTourLocationsList[recentUnlockedLocationDisplayIndex]];
            LockImages[recentUnlockedLocationDisplayIndex].SetActive(true);

            gameObjStatagesButtons[recentUnlockedLocationDisplayIndex].GetComponent<Image>().sprite = greenBtn;
            gameObjStages[recentUnlockedLocationDisplayIndex].GetComponent<Image>().enabled = false;

            Sqnce = DOTween.Sequence();
            Sqnce.AppendInterval(1);
            Sqnce.AppendCallback(() =>
            {
                lockAnimScript[recentUnlockedLocationDisplayIndex].startUnlockAnimation();
                Invoke("updateAfterUnlock", 1.5f);
            });
        }
    }

    /// <summary>
    /// Final state of the unlock animation: turns Next back on, shows the location's three stars
    /// and its colored logo, and highlights its button.
    /// </summary>
    void updateAfterUnlock()
    {

        NextBtn.interactable = true;
        StarSets[recentUnlockedLocationDisplayIndex].StarSet[0].gameObject.SetActive(true);
        StarSets[recentUnlockedLocationDisplayIndex].StarSet[2].gameObject.SetActive(true);
        StarSets[recentUnlockedLocationDisplayIndex].StarSet[1].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -114.5f);
        UnLockedPlaces[recentUnlockedLocationDisplayIndex].sprite = RedRound;
        LockImages[recentUnlockedLocationDisplayIndex].SetActive(false);
        LocationLogos[recentUnlockedLocationDisplayIndex].sprite = LocationLogosSprites[ProgressManager.instance.data.worldTourData.worldTourLocationsList[recentUnlockedLocationDisplayIndex]];
        RequiresStarsText[recentUnlockedLocationDisplayIndex].SetActive(false);

        gameObjStatagesButtons[recentUnlockedLocationDisplayIndex].GetComponent<Image>().sprite = yellowBtn;
        gameObjStages[recentUnlockedLocationDisplayIndex].GetComponent<Image>().enabled = true;

    }

    /// <summary>
    /// Snaps the map to its finished look if the last place marker has not finished scaling: kills
    /// the unlock sequence, sets all 21 slot scales to 1 and fills the first 20 arrows.
    /// </summary>
    void stopAnimsOnTouch()
    {
        if (UnLockedPlaces[20].gameObject.transform.localScale.x < 0.9f)
        {
            Sqnce.Kill();
            int stage = 0, location = 0;
            for (int i = 0; i < 21; i++)
            {
                if (stage >= 3)
                {
                    stage = 0;
                    location += 1;
                }
                UnLockedPlaces[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
                StarSets[location].StarSet[stage].gameObject.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                if (i < 20)
                {
                    ArrowObjects[i].fillAmount = 1;
                }
                stage += 1;
            }
        }
    }

    /// <summary>
    /// Shows the result banner and the restart button and hides HereObj; UnlockLocations calls it
    /// on both win and loss.
    /// </summary>
    void TournamentComplete(bool WonTournament)
    {
        TournamentResultDisplayBG.SetActive(true);
        RestartTournamentBtn.SetActive(true);
        HereObj.SetActive(false);
        if (WonTournament)
        {
            TournamentResultText.text = "YOU WON THIS TOURNAMENT";
        }
        else
        {
            TournamentResultText.text = "YOU LOSE THIS TOURNAMENT";
        }

    }

    /// <summary>
    /// Per-frame arrow fill at 15 units per second, so it takes about 1/15 s; when the arrow is
    /// full it advances the shared index counter.
    /// </summary>
    IEnumerator FillArrow(Image arrow)
    {
        while (arrow.fillAmount < 1)
        {
            arrow.fillAmount += Time.deltaTime * 15;
            yield return new WaitForEndOfFrame();

        }

        arrow.fillAmount = 1;
        index += 1;
        yield return null;
    }

    // Show Arrow Objects After Few seconds With Same Priority
    IEnumerator EnableArrowObjects(Image arrow, float AfterTime)
    {
        yield return new WaitForSecondsRealtime(AfterTime);
        arrow.gameObject.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Gives the arrow that leads into location i the dotted sprite; location 0 has no incoming
    /// arrow.
    /// </summary>
    void DisplayArrows(int i)
    {
        if (i > 0)
        {
            ArrowObjects[i - 1].sprite = DottedDownArrow;
            ArrowObjects[i - 1].SetNativeSize();
        }
    }


    /// <summary>
    /// Cleans up when the screen closes: stops the unlock sequence, hides the warning, stops the
    /// coin countdown and restores music volume.
    /// </summary>
    void OnDisable()
    {
        Sqnce.Kill();
        WarningTextDisplayBG.SetActive(false);
        StopCoroutine("DisableTextDisplayed");
        stopCoinDeductAnim();
        AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;

    }

    /// <summary>
    /// Adds deltaTime/2 to the loading fill about every 0.01 s by restarting itself; when the fill
    /// reaches 1 it hides the loader and shows the watch video panel.
    /// </summary>
    IEnumerator Check_HasChanceToPlayAgain(Image LoadingImage, int stageID, int i)
    {
        yield return new WaitForSecondsRealtime(0.01f);
        LoadingImage.fillAmount += Time.deltaTime / 2;
        if (LoadingImage.fillAmount < 1)
        {
            StartCoroutine(Check_HasChanceToPlayAgain(LoadingImage, stageID, i));
        }
        else
        {
            LoadingImage.gameObject.SetActive(false);
            WatchVideoBG.SetActive(true);
            StopCoroutine(Check_HasChanceToPlayAgain(LoadingImage, stageID, i));
        }
    }

    IEnumerator DisableTextDisplayed()
    {
        yield return new WaitForSecondsRealtime(1);
        WarningTextDisplayBG.SetActive(false);
    }

    /// <summary>
    /// Records the result of the selected stage, unlocks any stages that the new star total
    /// reaches, then redraws the map and saves.
    /// </summary>
    public void WinORLose(bool Win)
    {
        tourStageProgress TourData = new tourStageProgress();
        RemainingLockList.Clear();


        // Starts from all 21 slots and removes those that already have records, leaving the slots
        // that could still unlock.
        for (int k = 0; k < 21; k++)
        {
            RemainingLockList.Add(k);
        }
        for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
        {
            TourData = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
            int loc = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(TourData.locationID);
            int indexValue = loc * 3 + TourData.stageID;
            RemainingLockList.Remove(indexValue);
            // Only the selected stage's record is changed; the struct copy is written back at the
            // end of the block.
            if (selectedlocationID == TourData.locationID && selectedlocationstageID == TourData.stageID)
            {

                TourData.isPlayedOnce = true;
                if (Win)
                {
                    // A star is awarded only once per stage, so winning a replay does not add a
                    // second one.
                    if (TourData.stars == 0)
                    {
                        TourData.stars = 1;
                        ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount = ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount + 1;
                        TourData.isSkipped = false;
                    }
                }

                else
                {
                    // A loss offers one video replay per stage, at most 5 per tour, and never on
                    // slot 20. The stage is marked skipped until the video finishes.
                    if (!TourData.CmpltdVideoTrail && indexValue != 20 && ProgressManager.instance.data.worldTourData.UsdVdChncsTPly < 5)
                    {
                        ProgressManager.instance.data.worldTourData.UsdVdChncsTPly += 1;
                        TourData.CmpltdVideoTrail = true;
                        TourData.isSkipped = true;
                        PopuBG.SetActive(true);
                        WatchVideoBG.SetActive(true);
                        PlayingVideoBG.SetActive(false);
                        WatchBtn.SetActive(true);
                        AvailabilityBtns.SetActive(false);
                        VideoUnAvailabilityTextObj.SetActive(false);
                        StatusText.gameObject.SetActive(true);
                        StatusText.text = "Watch video, to replay match";
                    }
                    else
                    {
                        // Without a replay the loss is final and the stage stays skipped.
                        TourData.isSkipped = true;
                        PopuBG.SetActive(false);
                    }
                }
                ProgressManager.instance.data.worldTourData.worldTourUnlocks[i] = TourData;
            }
        }

        if (Win)
        {
            // Above 14 stars no further stages are added by this win.
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount > 14)
            {
                RemainingLockList.Clear();
            }


            for (int k = 0; k < RemainingLockList.Count; k++)
            {
                // Adds a record for every slot whose threshold is now met; its location is the one
                // at position slot/3 and its stage is slot%3.
                if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= GameManager.instance.starsRequiredData.starsRequired[RemainingLockList[k]])
                {
                    tourStageProgress TourData1 = new tourStageProgress();
                    TourData1.locationID = ProgressManager.instance.data.worldTourData.worldTourLocationsList[RemainingLockList[k] / 3];
                    TourData1.stageID = RemainingLockList[k] % 3;
                    TourData1.stars = 0;
                    TourData1.isPlayedOnce = false;
                    TourData1.isSkipped = false;
                    TourData1.CmpltdVideoTrail = false;

                    if (TourData1.stageID == 1)
                    {

                        // For the second location, stage 1 takes the opposite of the first
                        // location's mode. worldTourUnlocks[1] is the first location's stage 1
                        // record, since records are only appended or replaced in place. For
                        // example, mode 0 there gives 1 here.
                        if (RemainingLockList[k] / 3 == 1)
                        {
                            TourData1.stage2Mode = Mathf.Abs(1 - ProgressManager.instance.data.worldTourData.worldTourUnlocks[1].stage2Mode);
                        }
                        else
                        {
                            TourData1.stage2Mode = UnityEngine.Random.Range(0, 2);
                        }
                    }
                    // A newly reached stage 0 queues the unlock animation that UnlockLocations
                    // plays.
                    if (TourData1.stageID == 0)
                    {
                        ProgressManager.instance.data.worldTourNewStageUnlockedID = TourData1.locationID;
                    }
                    ProgressManager.instance.data.worldTourData.worldTourUnlocks.Add(TourData1);
                }
            }
        }
        MatchWinOrLoseSection.SetActive(false);
        if (Win)
        {
            PopuBG.SetActive(false);
        }

        // The redraw must run before the save so that the selection and end checks reflect the new
        // records.
        UnlockLocations();
        DynamoDBInitializerScript.instance.CallPutWorldTourData();
    }

    /// <summary>
    /// Opens the match result panel where the player reports a win or loss.
    /// </summary>
    public void HereBtn()
    {
        PopuBG.SetActive(true);
        WatchVideoBG.SetActive(false);
        PlayingVideoBG.SetActive(false);
        MatchWinOrLoseSection.SetActive(true);
    }

    /// <summary>
    /// Replaces the watch button with the two availability choices.
    /// </summary>
    public void WatchVideoBtn()
    {
        WatchBtn.SetActive(false);
        AvailabilityBtns.SetActive(true);
        StatusText.gameObject.SetActive(true);
        StatusText.text = "Choose one for debug";
    }

    /// <summary>
    /// True simulates a video that plays and closes after 5 s. False shows the unavailable message
    /// instead.
    /// </summary>
    public void VideoAvailabilityBtn(bool VideoIsAvailable)
    {
        if (VideoIsAvailable)
        {
            WatchVideoBG.SetActive(false);
            PlayingVideoBG.SetActive(true);
            StartCoroutine("closeOnVideoComplete");
        }
        else
        {
            AvailabilityBtns.SetActive(false);
            VideoUnAvailabilityTextObj.SetActive(true);
            StatusText.gameObject.SetActive(false);
            StatusText.text = "Choose one for debug";
        }
    }

    /// <summary>
    /// After 5 s of real time, marks the selected stage's video replay as used and not skipped, so
    /// it counts as remaining again. It then redraws and reopens the result panel.
    /// </summary>
    IEnumerator closeOnVideoComplete()
    {
        yield return new WaitForSecondsRealtime(5);
        for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
        {
            tourStageProgress WTData = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
            if (WTData.locationID == selectedlocationID && WTData.stageID == selectedlocationstageID)
            {
                WTData.CmpltdVideoTrail = true;
                WTData.isSkipped = false;
                ProgressManager.instance.data.worldTourData.worldTourUnlocks[i] = WTData;
                UnlockLocations();
            }
        }
        PlayingVideoBG.SetActive(false);
        PopuBG.SetActive(true);
        MatchWinOrLoseSection.SetActive(true);
    }

    void stopCoinDeductAnim()
    {
        if (coinDeductionAnim != null)
        {
            StopCoroutine(coinDeductionAnim);
        }
        NextBtn.interactable = true;
        resetCoins();
        coinsCounterText.text = string.Empty;
        coinText.text = " " + ProgressManager.instance.data.playerCredits.ToString();
        screenBG.SetActive(false);
        coinShineScript.enabled = true;
        coinsCounterText.transform.parent.GetComponent<RectTransform>().localScale = Vector2.zero;
    }

    /// <summary>
    /// Stops the coin animation and restores the music volume first. With the result panel open,
    /// the back press does nothing more.
    /// </summary>
    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        stopCoinDeductAnim();
        AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;

        if (!MatchWinOrLoseSection.activeSelf)
        {
            // Backing out of the video offer or playback gives up the replay: the stage is marked
            // skipped and the map is redrawn.
            if (WatchVideoBG.activeSelf || PlayingVideoBG.activeSelf)
            {

                if (PlayingVideoBG.activeSelf)
                {
                    StopCoroutine("closeOnVideoComplete");
                }
                tourStageProgress WTData = new tourStageProgress();
                for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
                {
                    WTData = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
                    if (WTData.locationID == selectedlocationID && WTData.stageID == selectedlocationstageID)
                    {
                        WTData.isSkipped = true;
                        ProgressManager.instance.data.worldTourData.worldTourUnlocks[i] = WTData;
                        UnlockLocations();
                    }
                }
                PopuBG.SetActive(false);
                WatchVideoBG.SetActive(false);
                PlayingVideoBG.SetActive(false);
                MatchWinOrLoseSection.SetActive(false);
            }
            else
            {
                GameManager.Screeninstance.loadingScreen.SetActive(false);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
            }
        }
    }

    /// <summary>
    /// Tapping the current location starts the Next flow; tapping any other location only plays a
    /// click and shakes its lock if it is locked.
    /// </summary>
    public void onLocationClick(int index)
    {
        int i = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(selectedlocationID);

        if (i == index)
        {
            NextButton();
        }
        else
        {
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
            if (LockImages[index].activeSelf)
            {
                lockAnimScript[index].startLockedAnimation(0);
            }
        }
    }

    /// <summary>
    /// Passes the selected location and stage to GameManager. The entry fee is charged once per
    /// location; once it is paid, the match popup opens directly.
    /// </summary>
    public void NextButton()
    {

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.instance.SelectedWorldTourLocationID = selectedlocationID;
        GameManager.instance.SelectedWorldTourStageID = selectedlocationstageID;

        int index = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(selectedlocationID);
        // Slot number of the selected stage, for example position 4, stage 2 gives 14.
        int indexValue = index * 3 + selectedlocationstageID;

        GameManager.instance.TournamentInfo(indexValue);
        if (ProgressManager.instance.data.worldTourData.paidFees[index] == 0)
        {
            // The fee depends on difficulty, the set and point settings, and the location's
            // position in the tour.
            int cost = GameManager.instance.getEntryFee((int)GameManager.instance.hardMode, GameManager.instance.SetVal, GameManager.instance.getPointIndex(GameManager.instance.PointVal), -1, index);
            // When funds are short, the popup shows the missing amount, cost minus money.
            if (cost > ProgressManager.instance.playerMoney)
            {
                int amount = cost - ProgressManager.instance.playerMoney;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", 12, 0, true, false, amount));
                
            }
            else
            {
                GameManager.instance.FeeAmountToPay = cost;
                // Stops any running countdown and resets the coins before starting a new one. Next
                // stays off until the coroutine finishes.
                if (coinDeductionAnim != null)
                {
                    StopCoroutine(coinDeductionAnim);
                }
                resetCoins();
                NextBtn.interactable = false;
                coinDeductionAnim = StartCoroutine(coinsDeductAnim());
                coinShineScript.enabled = false;
            }
        }
        else
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WorldTourNew);
        }

    }




    #region Coins Cash Anim
    public Text coinText;
    public Text coinsCounterText;
    public Text cashText;


    Coroutine coinDeductionAnim;

    public Image[] coins;
    public Image coinsBulk;
    RectTransform coinsBulkRect;


    public Image[] cash;
    public Image cashThread;
    RectTransform cashThreadRect;
    Vector2 coinsBulkOriginalPos, cashBundleThreadOriginalPos;
    Sequence coinsAnim;

    RectTransform[] coinsRect = new RectTransform[5];
    RectTransform[] cashRect = new RectTransform[4];

    Vector2[] coinsOriginalPos = new Vector2[5];
    Vector2[] cashOriginalPos = new Vector2[4];


    #region Awake

    /// <summary>
    /// Caches the five coin RectTransforms and their starting positions so resetCoins can put them
    /// back.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < coinsRect.Length; i++)
        {
            coinsRect[i] = coins[i].gameObject.GetComponent<RectTransform>();
            coinsOriginalPos[i] = coinsRect[i].anchoredPosition;
        }

        coinsBulkRect = coinsBulk.gameObject.GetComponent<RectTransform>();
        coinsBulkOriginalPos = coinsBulkRect.anchoredPosition;
    }
    #endregion




    /// <summary>
    /// Returns the coin display to rest: refreshes the coin and cash texts, kills coin tweens, puts
    /// coins back in place and hides the flying coins.
    /// </summary>
    void resetCoins()
    {
        coinText.text = ProgressManager.instance.playerMoney.ToString();
        cashText.text = ProgressManager.instance.data.playerCash.ToString();
        if (coinsAnim != null)
        {
            coinsAnim.Kill();
        }

        for (int i = 0; i < 5; i++)
        {
            coinsRect[i].anchoredPosition = coinsOriginalPos[i];
            coins[i].color = Vector4.one;
        }

        // The shared entry deduction sequence in CONTROLLER is killed too, and its text flag is
        // marked done.
        if (CONTROLLER.entryCoinDeductSqnce != null)
        {
            CONTROLLER.entryCoinDeductSqnce.Kill();
        }
        CONTROLLER.isCompletedCoinCounterTextAnim = true;
        for (int i = 0; i < coinAnim.Length; i++)
        {
            coinAnim[i].localScale = Vector2.zero;
            coinAnim[i].GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
        }

        coinsBulkRect.anchoredPosition = coinsBulkOriginalPos;
        coinsBulk.color = Vector4.one;
    }



    public GameObject screenBG;
    public CoinShineScript coinShineScript;
    public RectTransform[] coinAnim;

    /// <summary>
    /// Shows the fee, waits 1 s, then counts the coin text down before recording the fee as paid
    /// and opening the match popup.
    /// </summary>
    IEnumerator coinsDeductAnim()
    {
        screenBG.SetActive(true);
        int CoinsToBeDeducted = GameManager.instance.FeeAmountToPay;
        coinsCounterText.transform.parent.GetComponent<RectTransform>().DOScale(Vector2.one, 0.5f);
        coinsCounterText.text = LocalizationData.instance.getText(98) + ": " + GameManager.instance.FeeAmountToPay;
        yield return new WaitForSecondsRealtime(1);
        AudioManager.instance.BGMusicAudioPlayer.volume = 0.2f;
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinsCounter);
        CONTROLLER.isCompletedCoinCounterTextAnim = false;
        startCoinDeductAnim();
        // Counts down in steps of fee/20 every 0.03 s. For example, 5000 credits and a 1000 fee
        // fall by 50 per step and reach 4000 after 20 steps.
        int coins = (int)ProgressManager.instance.data.playerCredits;
        while (coins > (int)ProgressManager.instance.data.playerCredits - GameManager.instance.FeeAmountToPay)
        {
            coins -= GameManager.instance.FeeAmountToPay / 20;
            coinText.text = " " + coins.ToString();
            yield return new WaitForSecondsRealtime(0.03f);
        }
        // Sets the exact final value, since the last step can pass the target.
        coinText.text = " " + ((int)ProgressManager.instance.data.playerCredits - GameManager.instance.FeeAmountToPay).ToString();
        CONTROLLER.isCompletedCoinCounterTextAnim = true;
        yield return new WaitForSecondsRealtime(1.5f);
        NextBtn.interactable = true;
        ProgressManager.instance.playerMoney = -GameManager.instance.FeeAmountToPay;
        // Marks the location's fee as paid so later stages there skip the charge.
        int index = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(selectedlocationID);
        ProgressManager.instance.data.worldTourData.paidFees[index] = 1;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WorldTourNew);
        coinsCounterText.transform.parent.GetComponent<RectTransform>().localScale = Vector2.zero;
        screenBG.SetActive(false);

        AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;
    }

    /// <summary>
    /// Launches each flying coin from coin 4's position, delayed by 0.3 × coinDeductAnimTime × j,
    /// so the coins leave one after another.
    /// </summary>
    void startCoinDeductAnim()
    {
        float duration = CONTROLLER.coinDeductAnimTime * (0.30f);

        for (int j = 0; j < coinAnim.Length; j++)
        {
            CONTROLLER.entryCoinsDeductingAnim(coinsRect[4].anchoredPosition, coinAnim[j], duration * j * 1);
        }
    }

    #endregion

    /// <summary>
    /// Clears the started flag and shuffles a new tour right away.
    /// </summary>
    public void RestartTournamentButton()
    {
        ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
        PopuBG.SetActive(false);
        WatchVideoBG.SetActive(false);
        ShuffleLocationsInRandomOrder();
        // If MainScreen shows no popup for replaying with the previous setup, opens the tournament
        // info screen.
        if(!MainScreen.instance.displayPopupToPlayWithPrevSetup())
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
        }
    }

    public void OpenInfoPop()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentInfo);
    }

    /// <summary>
    /// Opens the store on tab 3 for coins or tab 5 for cash, but only when online and the purchase
    /// handler is ready.
    /// </summary>
    public void addCoinsNCash(bool isCoins)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            if (IAPHandler.instance.isInitialized)
            {
                if (isCoins)
                {
                    GameManager.instance.storeTab = 3;
                }
                else
                {
                    GameManager.instance.storeTab = 5;
                }
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
            }
            else
            {
                // If the handler is not initialized, it only starts initialization; the player
                // must tap again once it is ready.
                IAPHandler.instance.Start();
            }
        }
        else
        {
            // Offline, shows the warning popup with data code 23.
            PopupManager.popupData warningData = new PopupManager.popupData();
            warningData.isData = true;
            warningData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, warningData);
        }
    }
}
