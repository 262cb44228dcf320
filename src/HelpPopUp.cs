/*
 * Drives a help popup whose list of main topics switches which content panel is shown. Topics 3
 * and 4 expand into sub-item lists, and sub-items of topics 3, 4 and 11 open a shared detail panel
 * with an image and text. ScrollItemButton and SubScrollItem share currentMainIndex and
 * prevSubIndex: the first picks a topic and clears the sub-selection, and the second highlights
 * one sub-item of that topic and un-highlights the last one. OnEnable resets to topic 0 each time
 * the popup appears. Four tutorial buttons set up a tutorial match, hide the popup and load the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HelpPopUp : Popup {

	public GameObject[] ScrollItemDisplayMainBGsContent;
	public GameObject CommonSubCategoryBG;
	public Image[] B_SubBGs;
	public Image[] M_SubBGs;
	public Image[] A_SubBGs;
	public Text[] CoinAmountText = new Text[12];
	public Image SubCategoryImage;
	public Sprite[] MutatorLogos;
	public Sprite[] RingerLogos;
	public Sprite[] AchievementsLogos;
	public TextMeshProUGUI SubCategoryText;
	public Sprite Yellow;
	public Sprite SkyBlue;
	/// <summary>
	/// Index of the sub-item currently highlighted Yellow in the open topic's list, or -1 when none
	/// is, so SubScrollItem knows which one to turn back to SkyBlue.
	/// </summary>
	int prevSubIndex = -1;
	/// <summary>
	/// False only during the ScrollItemButton call made by OnEnable, so opening the popup plays no
	/// click sound; every ScrollItemButton call sets it back to true.
	/// </summary>
	bool isBtnClicked = true;
	/// <summary>
	/// Topic shown last; it keeps its value while the popup is hidden, so the next OnEnable can
	/// still collapse a sub-list left open.
	/// </summary>
	int currentMainIndex;
	int HardModeChoice;
	public Text infoText;
	int AmountTypeIndex;
	public Image[] ExpandImages;
	public Sprite plusSprite;
	public Sprite minusSprite;
	public ScrollRect scrollRect;
	Transform scrollContent;
	public GroupSelection grpSelectionScript;
	public GameObject[] objAnim;

	void Awake ()
	{
		// The scroll view's first grandchild is taken as the content transform that centerOnItem
		// moves.
		scrollContent = scrollRect.transform.GetChild (0).GetChild (0);
	}

	public override void OnShow (Utilities.callback cb, PopupManager.popupData data)
	{
		// Hides the screen behind the popup; CloseButton brings it back through PrevScreen.
		if (GameManager.Screeninstance.CurrentScreen > 0) {
			GameManager.Screeninstance.HideScreen ((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);	
		}
		base.OnShow (cb, data);
	}

	public override void CloseButton ()
	{
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		// Closing back to the previous screen sets noAnim, while setGameValuesAndHidePopup clears
		// it before a tutorial.
		GameManager.instance.noAnim = true;
		GameManager.PopUpinstance.HidePopup (PopupManager.PopupName.Help);
		GameManager.Screeninstance.DisplayScreen ((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
		GameManager.Packinstance.checkAndDisplayInterstitialAD (PackManager.interstitialDisplayPossiblePlaces.helpClose);
	}

	void OnEnable ()
	{
		// A y of 1 puts the list at its top.
		scrollRect.normalizedPosition = new Vector2 (scrollRect.normalizedPosition.x, 1);
		isBtnClicked = false;
		// Takes the same path as a tap, so a boost card or mutator list still open from the last
		// visit is collapsed too, because currentMainIndex kept its value.
		ScrollItemButton (0);
		grpSelectionScript.ManualSelectionSprite (0);
		CONTROLLER.isInAnim = false;
		CONTROLLER.screenAnimation (objAnim, Vector3.one, null, null);
		AdIntegrate.instance.showTheBannerAd ();
	}

	public void ScrollItemButton (int itemIndex)
	{
		CommonSubCategoryBG.SetActive (false);

		// Runs when topic 3 is tapped or left. An open list is collapsed and its highlights reset.
		// A closed list opens only when coming from another topic or when tapping 3 again, so
		// tapping 3 toggles it and leaving 3 never opens it. For example, with 3 open: tapping 3
		// collapses it, tapping 3 again expands it, and tapping 5 collapses it.
		if (itemIndex == 3 || currentMainIndex == 3) {

			if (B_SubBGs [0].gameObject.activeSelf) {
				ExpandImages [1].sprite = plusSprite;
				for (int i = 0; i < B_SubBGs.Length; i++) {
					B_SubBGs [i].sprite = SkyBlue;
					B_SubBGs [i].gameObject.SetActive (false);
				}
				// Collapsing shifts every later topic up, so when moving to a later topic the
				// canvas layout is rebuilt and the view re-centered on the tapped button.
				if (itemIndex > currentMainIndex) {
					Canvas.ForceUpdateCanvases ();
					centerOnItem (grpSelectionScript.groupArray [itemIndex].transform);
				}
			} else if (currentMainIndex != 3 || currentMainIndex == itemIndex) {
				ExpandImages [1].sprite = minusSprite;
				for (int i = 0; i < B_SubBGs.Length; i++) {
					B_SubBGs [i].gameObject.SetActive (true);
				}
			}
			ExpandImages [1].SetNativeSize ();
		}

		// Same toggle rules as for topic 3, applied to the mutator list and ExpandImages[2],
		// without re-centering.
		if (itemIndex == 4 || currentMainIndex == 4) {
			
			if (M_SubBGs [0].gameObject.activeSelf) {
				ExpandImages [2].sprite = plusSprite;
				for (int i = 0; i < M_SubBGs.Length; i++) {
					M_SubBGs [i].sprite = SkyBlue;
					M_SubBGs [i].gameObject.SetActive (false);
				}
			} else if (currentMainIndex != 4 || currentMainIndex == itemIndex) {
				ExpandImages [2].sprite = minusSprite;
				for (int i = 0; i < M_SubBGs.Length; i++) {
					M_SubBGs [i].gameObject.SetActive (true);
				}
			}
			ExpandImages [2].SetNativeSize ();
		}

		for (int i = 0; i < ScrollItemDisplayMainBGsContent.Length; i++) {
			if (ScrollItemDisplayMainBGsContent [i] != null) {
				ScrollItemDisplayMainBGsContent [i].SetActive (false);
			}
		}

		// itemIndex must point to a non-null entry of ScrollItemDisplayMainBGsContent.
		ScrollItemDisplayMainBGsContent [itemIndex].SetActive (true);
		currentMainIndex = itemIndex;
		// A new topic starts with no sub-item highlighted.
		prevSubIndex = -1;
		if (isBtnClicked) {
			AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.SettingsChange);
		}
		isBtnClicked = true;
	}

	/// <summary>
	/// Swaps every topic panel for the shared detail panel and fills it from the open topic's
	/// arrays, so index must be valid for that topic's sprites, texts and highlight images.
	/// </summary>
	public void SubScrollItem (int index)
	{
		for (int i = 0; i < ScrollItemDisplayMainBGsContent.Length; i++) {
			if (ScrollItemDisplayMainBGsContent [i] != null) {
				ScrollItemDisplayMainBGsContent [i].SetActive (false);
			}
		}
		CommonSubCategoryBG.SetActive (true);

		// Resetting the scale to 1 first keeps achievements, which set no scale of their own, from
		// inheriting the 0.4 used by the other two topics.
		SubCategoryImage.gameObject.GetComponent<RectTransform> ().localScale = Vector2.one;

		if (currentMainIndex == 3) {					// Boost Cards
			SubCategoryImage.sprite = GameManager.Packinstance.boostCardMainSprites [index];
			SubCategoryText.text = CONTROLLER.HelpBoostCardSubTexts [index];
			if (prevSubIndex >= 0) {
				B_SubBGs [prevSubIndex].sprite = SkyBlue;
			}
			B_SubBGs [index].sprite = Yellow;
			SubCategoryImage.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (0.4f, 0.4f);

		} else if (currentMainIndex == 4) {			// Mutators
			SubCategoryImage.sprite = MutatorLogos [index];
			SubCategoryText.text = CONTROLLER.HelpMutatorSubTexts [index];
			if (prevSubIndex >= 0) {
				M_SubBGs [prevSubIndex].sprite = SkyBlue;
			}
			M_SubBGs [index].sprite = Yellow;
			SubCategoryImage.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (0.4f, 0.4f);
		} else if (currentMainIndex == 11) {		// Achievements

			SubCategoryImage.sprite = AchievementsLogos [index];
			SubCategoryText.text = CONTROLLER.HelpAchievementsSubTexts [index];
			if (prevSubIndex >= 0) {
				A_SubBGs [prevSubIndex].sprite = SkyBlue;
			}
			A_SubBGs [index].sprite = Yellow;
		}
		// Size comes from the sprite; the scale set above applies on top of it.
		SubCategoryImage.SetNativeSize ();
		prevSubIndex = index;
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.SettingsChange);
	}

	/// <summary>
	/// Sets up the tutorial match. It uses the league from the player's current league index, the
	/// default set count, 11 points, an entry fee computed from these, and a fixed opponent name.
	/// </summary>
	void setGameValuesAndHidePopup ()
	{
		GameManager.PopUpinstance.HidePopup (PopupManager.PopupName.Help);
		GameManager.instance.noAnim = false;
		GameManager.instance.gameMode = GameManager.GameMode.Tutorial;
		GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
		GameManager.instance.SetVal = CONTROLLER.DEFAULT_SETS_TO_BE_PLAYED;
		GameManager.instance.PointVal = 11;
		GameManager.instance.FeeAmountToPay = GameManager.instance.getEntryFee ((int)GameManager.instance.hardMode, GameManager.instance.SetVal, GameManager.instance.getPointIndex (GameManager.instance.PointVal), -1);
		GameManager.instance.OpponentName = "MOBILE";
	}

	public void tutorialClicked ()
	{
		setGameValuesAndHidePopup ();
		if (AnalyticsManager.instance.track) {
			GoogleUA.gua.sendEventHit ("Tutorial_Basic", "HelpScreen", null, -1);
			AnalyticsManager.instance.FlurryEvent ("Tutorial_Basic" + "/" + "HelpScreen");
			AnalyticsManager.instance.logEvent ("Tutorial_Basic", "HelpScreen", ProgressManager.instance.data.playerID);
		}
		// The stored value, from 1 to 4, tells the loading path which tutorial was picked; the
		// four buttons differ only in this value and their event names.
		PlayerPrefs.SetInt ("isFromMainMenu", 1);
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.LoadingScreen);
	}

	public void sideSpinsTutorialClicked ()
	{
		setGameValuesAndHidePopup ();
		if (AnalyticsManager.instance.track) {
			GoogleUA.gua.sendEventHit ("Tutorial_Adv", "HelpScreen", null, -1);
			AnalyticsManager.instance.FlurryEvent ("Tutorial_Adv" + "/" + "HelpScreen");
			AnalyticsManager.instance.logEvent ("Tutorial_Adv", "HelpScreen", ProgressManager.instance.data.playerID);
		}
		PlayerPrefs.SetInt ("isFromMainMenu", 2);
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.LoadingScreen);
	}

	public void boostCardsTutorialClicked ()
	{
		setGameValuesAndHidePopup ();
		if (AnalyticsManager.instance.track) {
			GoogleUA.gua.sendEventHit ("Tutorial_Boost", "HelpScreen", null, -1);
			AnalyticsManager.instance.FlurryEvent ("Tutorial_Boost" + "/" + "HelpScreen");
			AnalyticsManager.instance.logEvent ("Tutorial_Boost", "HelpScreen", ProgressManager.instance.data.playerID);
		}
		PlayerPrefs.SetInt ("isFromMainMenu", 3);
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.LoadingScreen);
	}

	public void aimingTargetTutorialClicked ()
	{
		setGameValuesAndHidePopup ();
		if (AnalyticsManager.instance.track) {
			GoogleUA.gua.sendEventHit ("Tutorial_Target", "HelpScreen", null, -1);
			AnalyticsManager.instance.FlurryEvent ("Tutorial_Target" + "/" + "HelpScreen");
			AnalyticsManager.instance.logEvent ("Tutorial_Target", "HelpScreen", ProgressManager.instance.data.playerID);
		}
		PlayerPrefs.SetInt ("isFromMainMenu", 4);
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.LoadingScreen);
	}

	void centerOnItem (Transform currTarget)
	{
		// Takes the offset between the scroll view's local y and the target's y in the scroll
		// view's own space; adding it to the content moves the target by that amount.
		float move = scrollRect.transform.localPosition.y - scrollRect.transform.InverseTransformPoint (currTarget.position).y;
		scrollContent.localPosition += Vector3.up * move;
	}
}
