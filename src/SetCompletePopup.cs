/*
 * Shows the end-of-set popup, fills its two texts with a won or lost message and the set number,
 * and on continue resets the score board and picks which popup or resume path comes next. Awake
 * rebuilds the per-category boost card totals in the shared progress data from the saved boost
 * card list, dropping entries whose category or sub index no longer fits the card data. OnEnable
 * plays an intro tween, hides both replay buttons and shows the popup's own one again 0.7 s later
 * unless the game mode excludes replays. OnDisable shows the shared replay button again under the
 * same mode test.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SetCompletePopup : Popup
{
    #region variable decleration
    public Text msgText;
    public Text setPlayText;
    public ScoreManager scoreManager;
    public GameplayScreen gamePlayScreen;
    public RectTransform ContinueButtonRect;
    int boostCardsCount = 0;
    public Button replayBtn;

    /// <summary>
    /// Holds the intro tween sequence; a new one is built on every enable.
    /// </summary>
    private Sequence sq;

    static Utilities.callback afk;
    #endregion

    #region delegates and events
    #endregion

    #region unity methods
    void Awake()
    {
        // The list is replaced with a fresh one of 11 zero counts, one slot per category index 0
        // to 10, so totals are recomputed from scratch on each wake rather than added to earlier
        // totals.
        ProgressManager.instance.data.boostcardsAvailableCount = new System.Collections.Generic.List<int>();
        for (byte i = 0; i < 11; i++)
        {
            ProgressManager.instance.data.boostcardsAvailableCount.Add(0);
        }
        // Walks the saved boost cards in place; after a removal, stepping i back by one keeps the
        // next entry, which shifts into index i, from being skipped.
        for (int i = 0; i < ProgressManager.instance.data.boostCards.Count; i++)
        {
            // Category ids of 11 and above have no slot in the 11-entry count list, so those cards
            // are removed from the saved data.
            if (ProgressManager.instance.data.boostCards[i].categoryID >= 11)
            {
                ProgressManager.instance.data.boostCards.RemoveAt(i);
                i--;
            }
            else if (ProgressManager.instance.data.boostCards[i].subID >= GameManager.instance.CData.CardTypes[ProgressManager.instance.data.boostCards[i].categoryID].card.Length)
            {
                // Cards whose sub index is past the end of their category's card array in the
                // game's card data are removed as well.
                ProgressManager.instance.data.boostCards.RemoveAt(i);
                i--;
            }
            else
            {
                // Each remaining card adds its available count to its category's slot; for example
                // two category 3 cards with counts 2 and 5 leave slot 3 at 7.
                ProgressManager.instance.data.boostcardsAvailableCount[ProgressManager.instance.data.boostCards[i].categoryID] = ProgressManager.instance.data.boostcardsAvailableCount[ProgressManager.instance.data.boostCards[i].categoryID] + ProgressManager.instance.data.boostCards[i].countAvail;
            }
        }

        // Replays are not offered in tutorial, mutators, practice and rings modes, or in world
        // tour when its inner mode is mutators or practice; enableReplayBtn and OnDisable repeat
        // this same test.
        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.instance.gameMode == GameManager.GameMode.Mutators ||
            GameManager.instance.gameMode == GameManager.GameMode.Practice || GameManager.instance.gameMode == GameManager.GameMode.Rings ||
      (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators) ||
      (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Practice))
        {
            replayBtn.gameObject.SetActive(false);
        }
    }
    #endregion

    #region public methods
    /// <summary>
    /// setNo is shown as given, so 3 produces PLAY SET NO. 3; SetLost uses the same format with the
    /// losing message.
    /// </summary>
    public void SetWon(int setNo)
    {
        msgText.text = "<size=80><b>CONGRATULATIONS!</b></size>\nYOU'VE <b>WON</b> THE SET";
        setPlayText.text = "<b>PLAY SET NO. " + setNo + "</b>";
    }

    public void SetLost(int setNo)
    {
        msgText.text = "<size=80><b>SORRY!</b></size>\nYOU'VE <b>LOST</b> THE SET";
        setPlayText.text = "<b>PLAY SET NO. " + setNo + "</b>";
    }

    /// <summary>
    /// Both scores and the service count go back to 0 and the score texts are refreshed before the
    /// popup hides, so the next set starts at 0 to 0.
    /// </summary>
    public void Continue()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        scoreManager.PlayerScore = 0;
        scoreManager.AIScore = 0;
        scoreManager.ServiceCount = 0;
        scoreManager.PlayerScoreText.text = "" + scoreManager.PlayerScore;
        scoreManager.AiScoreText.text = "" + scoreManager.AIScore;
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.SetCompletePopup);
        ReplayData.instance.replayButton.interactable = false;

        // Chosen boost cards take priority and open their display popup; otherwise revenge mode
        // resumes play directly, and every other mode opens the popup for adding a boost card.
        if (scoreManager.userSelectedBoostCards.Count > 0)
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserSelectedBoostCardsDisplayPopup, pData);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            // When the game was not resumed, play switches sides and the location music starts
            // only once the side change calls back; a resumed game starts the music at once with
            // no side change.
            if (!scoreManager.isResumedGame)
            {
                scoreManager.CallResumeTimer(false);
                scoreManager.locationScript.ChangeSide(delegate ()
                {
                    AudioManager.instance.startOrEndLocationMusic(true);
                });
            }
            else
            {
                scoreManager.CallResumeTimer(false);
                AudioManager.instance.startOrEndLocationMusic(true);
            }
        }
        else
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.AddBoostCardPopup);
        }

        // The points counter used for ad timing is cleared before the interstitial check runs for
        // the set-end place.
        GameManager.Packinstance.playerScoredPointsForADs = 0;
        GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.sets);
    }

    /// <summary>
    /// Closing goes through the same path as pressing continue, including the score reset.
    /// </summary>
    public override void CloseButton()
    {
        Continue();
    }
    #endregion

    #region private methods
    #endregion

    #region disabled methods
    #endregion

    #region Unused delegates and events
    #endregion

    /// <summary>
    /// Both replay buttons are hidden at once; the popup's own button is made interactable only
    /// when a swipe curve was recorded, and it is shown again later by enableReplayBtn.
    /// </summary>
    void OnEnable()
    {
        animOnEnable();
        ReplayData.instance.replayButton.gameObject.SetActive(false);
        replayBtn.gameObject.SetActive(false);
        if (ReplayData.instance.lastSwipedCurve.Count > 0)
        {
            replayBtn.interactable = true;
        }
        // The delayed call is looked up by method name, so renaming enableReplayBtn stops the
        // button from reappearing without any compile error.
        Invoke("enableReplayBtn", 0.7f);
    }

    void enableReplayBtn()
    {
        if (!(GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Practice || GameManager.instance.gameMode == GameManager.GameMode.Rings ||
      (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators) ||
      (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Practice)))
        {
            replayBtn.gameObject.SetActive(true);
        }
    }

    void animOnEnable()
    {
        //title
        msgText.GetComponent<RectTransform>().localScale = Vector2.one;
        ContinueButtonRect.localScale = Vector2.zero;

        sq = DOTween.Sequence();
        // The title scale is set back to one first because From() tweens from scale 2 toward the
        // current scale, so the title shrinks from double size to normal over 0.4 s.
        sq.Append(msgText.GetComponent<RectTransform>().DOScale(2, 0.4f).From());
        // The continue button starts at zero scale and grows to full size over 0.3 s, starting 1 s
        // into the sequence, after the title tween has finished.
        sq.Insert(1f, ContinueButtonRect.DOScale(1, 0.3f));
    }

    /// <summary>
    /// Brings back the shared replay button that OnEnable hid, but only in modes where the Awake
    /// test allows replays.
    /// </summary>
    void OnDisable()
    {
        if (!(GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Practice || GameManager.instance.gameMode == GameManager.GameMode.Rings ||
      (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators) ||
      (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Practice)))
        {
            ReplayData.instance.replayButton.gameObject.SetActive(true);
        }
    }
}
