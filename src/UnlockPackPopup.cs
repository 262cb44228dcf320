/*
 * Runs the pack-unlock popup, which gives the player two ways to open a locked pack: spend coins
 * or watch rewarded videos. OnShow stores the pack and its costs from the popup data, and OnEnable
 * uses those stored values to start the countdown, set the two buttons and replay the intro
 * animation. Both unlock paths end in BoughtThisPack. It moves the pack's saved timestamp back so
 * the unlock reads as done, then closes the popup after a short delay. Update slides a wipe
 * graphic across the pack image on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UnlockPackPopup : Popup {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the live popup only while that object
	/// exists.
	/// </summary>
	public static UnlockPackPopup instance;
	
	/// <summary>
	/// Seconds left on the unlock timer, taken from the popup data in OnShow and lowered by one on
	/// each timer tick.
	/// </summary>
	int timeremaining;
		
	public Image PackImage;
	public Text PackTitleText;
	public Text VideosRemainingText;
	public Text CoinsAvailableText;
	public Text TotalCoinsToPayText;
	int packid;
	
	public Text UnlocktimerText;	
	int timeRemaininginSec;
	int HH, MM, SS;
	string Hours, Minutes, Seconds;
	/// <summary>
	/// Index into ProgressManager's packData list and the PackManager packList; it is compared with
	/// packUnlockingIndex to tell whether this pack's timer is running.
	/// </summary>
	int PackIndexInList;
	int coinsToPay;
	
	public MultiImageButton payCoinsBtn;
	public MultiImageButton watchVideoBtn;

	public RectTransform packRect;
	public RectTransform timeDisplayRect;
	public RectTransform unlockPackTextRect;
	/// <summary>
	/// Rest positions cached in Awake; RunAnim moves the rects away from them and then tweens them
	/// back.
	/// </summary>
	Vector2 timeDisplayPos;
	Vector2 unlockPackTextPos;
	public RectTransform useCoinsBGRect;
	public RectTransform useADSBGRect;
	public RectTransform useCoinsBGPosRef;
	public RectTransform useADSBGPosRef;
	public RectTransform coinsAdsStartRef;
	
	public RectTransform closeButonRect;
	Vector2 closeButtonPos;

	public RectTransform[] coinsRect;
	public RectTransform coinsStartRefRect;
	public RectTransform[] coinsOriginalRefRect;

	public RectTransform[] shineRect;

	public RectTransform packWipeREct;
	public RectTransform packWipeTargetRefRect;

	public Text useCoinsBtnText;
	public Text watchVideoBtnText;

	public Image useCoinsBtnImage;
	public Image watchVideoBtnImage;

	Sequence sqnce;
	/// <summary>
	/// Handle of the latest timer coroutine; each tick starts a new one and stores it here so
	/// StopTimer and OnEnable can stop the current one.
	/// </summary>
	Coroutine timeRun;
	private void Awake() {
		instance = this;
		// These are read before any animation has moved the rects, so they hold the layout
		// positions from the editor.
		timeDisplayPos = timeDisplayRect.anchoredPosition;
		unlockPackTextPos = unlockPackTextRect.anchoredPosition;
		closeButtonPos = closeButonRect.anchoredPosition;
	}
	private void OnDestroy()
	{
		instance = null;
	}

	#region Popup Callbacks
	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UnlockPack);
		GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
	}
	private void OnEnable()
	{
		// Only the pack that is currently unlocking shows a countdown; for any other pack the
		// timer text is blank.
		if (PackIndexInList == ProgressManager.instance.data.packUnlockingIndex)
		{
			// A coroutine left from an earlier showing is stopped so that two timers never tick at
			// once.
			if (timeRun != null)
			{
				StopCoroutine(timeRun);
			}
			timeRun = StartCoroutine(RunUnlockTimer());
		}
		else
		{
			UnlocktimerText.text = string.Empty;
		}
		enableWatchVideoBtn();
		Vector2 v = useCoinsBtnImage.GetComponent<RectTransform>().sizeDelta;
		// The coins button is enabled only if the current balance covers coinsToPay; the
		// unavailable state uses a wider image (225 instead of 200) and the sprite at index 3
		// instead of index 1.
		if (ProgressManager.instance.data.playerCredits >= coinsToPay)
		{
			payCoinsBtn.interactable = true;
			useCoinsBtnText.text = "BUY NOW";
			v.x = 200;
			useCoinsBtnImage.sprite = GameManager.Packinstance.PackButtonSprites[1];
		}
		else
		{
			payCoinsBtn.interactable = false;
			useCoinsBtnText.text = "UNAVAILABLE";
			v.x = 225;
			useCoinsBtnImage.sprite = GameManager.Packinstance.PackButtonSprites[3];
		}
		useCoinsBtnImage.GetComponent<RectTransform>().sizeDelta = v;


		RunAnim();
	}

	/// <summary>
	/// Resets every animated element to its start state and then builds one DOTween sequence on a
	/// shared timeline. The pack grows in over 0 to 0.4s. At 0.2s the timer and title pop to full
	/// size and slide into place, and the coin and ad panels slide out from coinsAdsStartRef. The
	/// close button slides in from 150 units left, starting at 0s. The three coins land at 0.5, 0.7
	/// and 0.9s at 0.6 scale. Two shine passes then grow, turn 180 degrees and shrink, over 0.9 to
	/// 2.1s and 2 to 3.2s.
	/// </summary>
	void RunAnim()
	{
		packRect.localScale = Vector2.zero;
		timeDisplayRect.anchoredPosition = new Vector2(timeDisplayPos.x,timeDisplayPos.y - 100);
		timeDisplayRect.localScale = Vector2.zero;
		unlockPackTextRect.anchoredPosition = new Vector2(unlockPackTextRect.anchoredPosition.x, unlockPackTextRect.anchoredPosition.y+150);
		unlockPackTextRect.localScale = Vector2.zero;

		useCoinsBGRect.localPosition = coinsAdsStartRef.localPosition;
		useADSBGRect.localPosition = coinsAdsStartRef.localPosition;
		useCoinsBGRect.localScale = Vector2.zero;
		useADSBGRect.localScale = Vector2.zero;

		closeButonRect.anchoredPosition = new Vector2(closeButtonPos.x - 150, closeButtonPos.y);

		for (int i = 0; i < coinsRect.Length; i++)
		{
			coinsRect[i].anchoredPosition = coinsStartRefRect.anchoredPosition;
			coinsRect[i].localScale = Vector2.zero;
		}
		for (int i = 0; i < shineRect.Length; i++)
		{
			shineRect[i].localScale = Vector2.zero;
			shineRect[i].localEulerAngles = Vector2.zero;
		}

		sqnce = DOTween.Sequence();
		sqnce.Append(packRect.DOScale(Vector2.one, 0.4f));
		sqnce.Insert(0.2f, timeDisplayRect.DOScale(Vector2.one, 0.01f));
		sqnce.Insert(0.2f, timeDisplayRect.DOAnchorPosY(timeDisplayPos.y, 0.2f));
		sqnce.Insert(0.2f, unlockPackTextRect.DOScale(Vector2.one, 0.01f));
		sqnce.Insert(0.2f, unlockPackTextRect.DOAnchorPosY(unlockPackTextPos.y, 0.3f));

		sqnce.Insert(0f, closeButonRect.DOScale(Vector2.one, 0.01f));
		sqnce.Insert(0f, closeButonRect.DOAnchorPosX(closeButtonPos.x, 0.3f));

		sqnce.Insert(0.2f, useCoinsBGRect.DOScale(Vector2.one, 0.01f));
		sqnce.Insert(0.2f, useCoinsBGRect.DOAnchorPosX(useCoinsBGPosRef.anchoredPosition.x, 0.3f));

		sqnce.Insert(0.2f, useADSBGRect.DOScale(Vector2.one, 0.01f));
		sqnce.Insert(0.2f, useADSBGRect.DOAnchorPosX(useADSBGPosRef.anchoredPosition.x, 0.3f));

		// Indexes 0 to 2 of coinsRect and coinsOriginalRefRect, and 0 to 1 of shineRect, are used
		// directly, so the arrays must be at least that long.
		sqnce.Insert(0.5f, coinsRect[0].DOScale(Vector2.one * 0.6f, 0.01f));
		sqnce.Insert(0.5f, coinsRect[0].DOAnchorPos(coinsOriginalRefRect[0].anchoredPosition, 0.3f));

		sqnce.Insert(0.7f, coinsRect[1].DOScale(Vector2.one * 0.6f, 0.01f));
		sqnce.Insert(0.7f, coinsRect[1].DOAnchorPos(coinsOriginalRefRect[1].anchoredPosition, 0.3f));

		sqnce.Insert(0.9f, coinsRect[2].DOScale(Vector2.one * 0.6f, 0.01f));
		sqnce.Insert(0.9f, coinsRect[2].DOAnchorPos(coinsOriginalRefRect[2].anchoredPosition, 0.3f));


		sqnce.Insert(0.9f, shineRect[0].DOScale(Vector2.one*2, 0.5f));
		sqnce.Insert(1.4f, shineRect[0].DORotate(Vector3.forward*180, 0.5f));
		sqnce.Insert(1.9f, shineRect[0].DOScale(Vector2.zero, 0.2f));

		sqnce.Insert(2f, shineRect[1].DOScale(Vector2.one, 0.5f));
		sqnce.Insert(2.5f, shineRect[1].DORotate(Vector3.forward * 180, 0.5f));
		sqnce.Insert(3f, shineRect[1].DOScale(Vector2.zero, 0.2f));
	}
	/// <summary>
	/// Only popup data with isData set refreshes the stored pack. In it, data holds the remaining
	/// seconds, packId selects the image and title, StoreItemType is the list index and coins is
	/// the price.
	/// </summary>
	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		if (data.isData)
		{
			GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);
			this.timeremaining = data.data;
			this.packid = data.packId;
			PackIndexInList = data.StoreItemType;
			coinsToPay = data.coins;
			PackImage.sprite = GameManager.Packinstance.ClaimedPackImgs[packid];
			PackTitleText.text = GameManager.Packinstance.TotalPackTitles[packid];
			int videoNeeded = ProgressManager.instance.data.packData[PackIndexInList].videoCount;
			// A count above 1 takes the plural "VIDEOS" wording.
			if (videoNeeded > 1)
			{
				VideosRemainingText.text = "WATCH " + ProgressManager.instance.data.packData[PackIndexInList].videoCount.ToString() + " VIDEOS TO OPEN PACK";
			}
			else
			{
				VideosRemainingText.text = "WATCH " + ProgressManager.instance.data.packData[PackIndexInList].videoCount.ToString() + " VIDEO TO OPEN PACK";
			}
			CoinsAvailableText.text = ProgressManager.instance.data.playerCredits.ToString();
			TotalCoinsToPayText.text = "USE " + coinsToPay.ToString() + " COINS TO OPEN PACK";
		}
		base.OnShow(cb, data);
	}
	#endregion Popup Callbacks

	/// <summary>
	/// Draws one countdown frame, waits one real second (time scale has no effect) and then starts
	/// a fresh copy of itself instead of looping. Example: timeremaining 3725 gives 3726 seconds,
	/// so MM = 62, SS = 6, then HH = 1, MM = 2, shown as "OPENS IN 01h:02m:06s". Once the seconds
	/// value drops below zero, the popup closes.
	/// </summary>
	private IEnumerator RunUnlockTimer()
	{
		timeRemaininginSec = Mathf.FloorToInt(timeremaining) + 1;


		// check if timer is still alive..
		if (timeRemaininginSec >= 0)
		{
			if (SS <= 0 && MM > 0)
			{
				SS = 60;
			}
			if (timeRemaininginSec >= 60)
			{
				MM = (timeRemaininginSec / 60);
				SS = (timeRemaininginSec % 60);

				if (MM >= 60)
				{
					HH = (MM / 60);
					MM = (MM % 60);
				}
				else
				{
					HH = 0;
				}
			}
			else
			{
				MM = 0;
				SS = timeRemaininginSec;
			}
			// Each part is padded to two digits.
			if (SS < 10)
			{
				Seconds = "0" + SS.ToString();
			}
			else
			{
				Seconds = SS.ToString();
			}
			if (MM < 10)
			{
				Minutes = "0" + MM.ToString();
			}
			else
			{
				Minutes = MM.ToString();
			}
			if (HH < 10)
			{
				Hours = "0" + HH.ToString();
			}
			else
			{
				Hours = HH.ToString();
			}
			UnlocktimerText.text = "OPENS IN " + Hours + "h:" + Minutes + "m:" + Seconds + "s";
			yield return new WaitForSecondsRealtime(1);
			timeremaining--;
			timeRun = StartCoroutine(RunUnlockTimer());
		}
		else
		{
			CloseButton();
		}
	}

	/// <summary>
	/// The balance is checked again here because it may have changed since OnEnable set the button.
	/// </summary>
	public void PayCoinsToUnlockNow()
	{
		if (ProgressManager.instance.data.playerCredits >= coinsToPay)
		{
			AfterAgreeToSpendCoins();
		}
	}

	public void AfterAgreeToSpendCoins()
	{
		// Passes the negative price to ProgressManager's playerMoney member.
		ProgressManager.instance.playerMoney = -coinsToPay;
		BoughtThisPack();
	}

	/// <summary>
	/// With an ad loaded and videos still owed, the game's VideoType is set to 2, the event is
	/// logged and the ad is shown. If no videos are owed, the pack unlocks at once. With no ad
	/// loaded, a warning popup opens with code 13.
	/// </summary>
	public void WatchVideosToUnlockNow()
	{
		if (AdIntegrate.instance.hasRewardedVideoAdLoaded())
		{
			if (ProgressManager.instance.data.packData[PackIndexInList].videoCount > 0)
			{
				GameManager.instance.VideoType = 2;
				AnalyticsManager.instance.logEvent("RewardedVideoAds",new string[] { "Ad_Network_Rewarded_Actions", "Spot_Generated_Packs" });
				AdIntegrate.instance.showTheRewardedVideoAd(false);
			}
			else
			{
				BoughtThisPack();
			}
		}
		else
		{
			PopupManager.popupData pd;
			pd = new PopupManager.popupData();
			pd.isData = true;
			pd.data = 13;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pd);
		}
	}

	/// <summary>
	/// Counts one watched video and writes the changed copy back into the list. The pack unlocks
	/// once the count reaches zero or below.
	/// </summary>
	public void AfterWatchingVideos()
	{
		PackManager.PackData data = ProgressManager.instance.data.packData[PackIndexInList];
		data.videoCount--;
		ProgressManager.instance.data.packData[PackIndexInList] = data;
		VideosRemainingText.text = "WATCH " + ProgressManager.instance.data.packData[PackIndexInList].videoCount.ToString() + " VIDEOS TO OPEN PACK";
		enableWatchVideoBtn();
		if (ProgressManager.instance.data.packData[PackIndexInList].videoCount <= 0)
		{
			BoughtThisPack();
		}
	}

	void enableWatchVideoBtn()
	{
		Vector2 v = watchVideoBtnImage.GetComponent<RectTransform>().sizeDelta;
		if (AdIntegrate.instance.hasRewardedVideoAdLoaded())
		{
			watchVideoBtn.interactable = true;
			watchVideoBtnText.text = "WATCH NOW";
			v.x = 200;
			watchVideoBtnImage.sprite = GameManager.Packinstance.PackButtonSprites[1];
		}
		else
		{
			watchVideoBtn.interactable = true;
			watchVideoBtnText.text = "UNAVAILABLE";
			v.x = 225;
			watchVideoBtnImage.sprite = GameManager.Packinstance.PackButtonSprites[3];
		}
		watchVideoBtnImage.GetComponent<RectTransform>().sizeDelta = v;
	}

	/// <summary>
	/// A pack whose timer has not started gets its timestamp set to the current time minus its full
	/// unlock duration, which is TotalTimeToUnlockPacks for its packID times secondsInAMinute4Pack,
	/// and is marked as started. The pack that is already unlocking has its saved timestamp moved
	/// back by the seconds still left. Either way the elapsed time now covers the whole wait, and
	/// the pack's timeKeeper is set to zero.
	/// </summary>
	void BoughtThisPack()
	{
		PackManager.PackData packData = ProgressManager.instance.data.packData[PackIndexInList];
		if (PackIndexInList != ProgressManager.instance.data.packUnlockingIndex)
		{
			timeremaining = Mathf.FloorToInt(GameManager.Packinstance.TotalTimeToUnlockPacks[ProgressManager.instance.data.packData[PackIndexInList].packID] * GameManager.Packinstance.secondsInAMinute4Pack);
			packData.timeStamp = System.Convert.ToString(Timer.CurrentTime - System.TimeSpan.FromSeconds(timeremaining));
			packData.hasUnlockStarted = true;
		}
		else
		{
			packData.timeStamp = System.Convert.ToString(System.Convert.ToDateTime(packData.timeStamp) - System.TimeSpan.FromSeconds(timeremaining));
		}
		ProgressManager.instance.data.packData[PackIndexInList] = packData;
		GameManager.Packinstance.packList[PackIndexInList].timeKeeper.timeRemaining = 0;
		// Closing is delayed 0.1s through a string-named Invoke, so StopTimer must keep that exact
		// name.
		Invoke("StopTimer", 0.1f);
	}
	void StopTimer()
	{
		if (timeRun != null)
		{
			StopCoroutine(timeRun);
		}
		CloseButton();
	}

	/// <summary>
	/// Moves the wipe right at 150 units per second with y held at 150, and puts it back at x 0
	/// once it passes 150 units beyond the target's local x.
	/// </summary>
	void Update()
	{
		packWipeREct.anchoredPosition = new Vector2(packWipeREct.anchoredPosition.x + Time.deltaTime*150, 150);
		if (packWipeREct.localPosition.x >= (packWipeTargetRefRect.localPosition.x+150))
		{
			packWipeREct.anchoredPosition = new Vector2(0, 150);
		}
	}

	/// <summary>
	/// With a connection the store opens on tab 3; without one a warning popup opens with code 23.
	/// </summary>
	public void addCoinsNCash()
	{
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			GameManager.instance.storeTab = 3;
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
		}
		else
		{
			PopupManager.popupData ob;
			ob = new PopupManager.popupData();
			ob.isData = true;
			ob.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, ob);
		}
	}
}
