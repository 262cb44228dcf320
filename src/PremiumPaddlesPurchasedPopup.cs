/*
 * Shows the result of getting a premium paddle, either as a free trial or as a purchase, and
 * records it in the player's progress. OnShow reads the tier, paddle and trial flag from the popup
 * data and writes progress through updatePaddlesUnlockData. It then fills the image, stat bars and
 * message and hides the current screen and the banner ad. OnHide reverses that by showing the
 * previous screen and the banner, fires the static hide event when a spin wheel item was being
 * displayed, and pushes progress to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumPaddlesPurchasedPopup : Popup
{
	private int tierIndex;

	private int paddleIndex;

	public Image paddleImage;

	public Text unlockedText;

	public Image spinFillImage;

	public Image speedFillImage;

	public Image durabiltyFillImage;

	private bool spinWheelItemDisplaying;

	private bool isTrailPaddle;

	public Text spinPercentage;

	public Text speedPercentage;

	public Text durabilityShots;

	/// <summary>
	/// Static, so every subscriber is invoked and then cleared in OnHide, but only when a spin item
	/// was displaying.
	/// </summary>
	public static event Utilities.boostCardDisolverEvents onHidePopupEvent;

	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		base.OnShow(cb, data);
		// The popup data's fields are reused: data holds the tier, packId holds the paddle, and
		// isData marks a trial.
		tierIndex = data.data;
		paddleIndex = data.packId;
		isTrailPaddle = data.isData;
		spinWheelItemDisplaying = GameManager.Packinstance.IsDisplayingSpinItem;
		// Progress is updated first; the visuals below are then built from the same tier and
		// paddle entry.
		updatePaddlesUnlockData();
		string spritePath = "PremiumPaddles_2D/" + GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].sprite_ResourceName;
		paddleImage.sprite = (Sprite)Resources.Load(spritePath, typeof(Sprite));
		paddleImage.SetNativeSize();
		// The display amount is cast to int, divided by 10 and mapped onto the upper half of the
		// bar; for example, amount 4 gives 0.4 and a fill of 0.5 + 0.2 = 0.7, shown as its
		// percentage.
		float displayFraction = (int)GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].spinDisplayAmount / 10f;
		spinFillImage.fillAmount = 0.5f + displayFraction / 2f;
		displayFraction = (int)GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].speedDisplayAmount / 10f;
		speedFillImage.fillAmount = 0.5f + displayFraction / 2f;
		spinPercentage.text = string.Empty + spinFillImage.fillAmount * 100f;
		speedPercentage.text = string.Empty + speedFillImage.fillAmount * 100f;
		// Each durability unit is worth 250 shots, and a new paddle starts full; for example,
		// durability 3 shows 750/750.
		int maxShots = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].durabilty * 250;
		durabiltyFillImage.fillAmount = 1f;
		durabilityShots.text = string.Empty + maxShots + "/" + maxShots;
		if (isTrailPaddle)
		{
			unlockedText.text = "YOU'VE EARNED A FREE TRIAL FOR <b>" + GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].paddleTitle + "</b> PREMIUM PADDLE";
		}
		else
		{
			unlockedText.text = "YOU'VE PURCHASED <b>" + GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].paddleTitle + "</b> PADDLE";
		}
		// Only a non-negative current screen index is cast to a screen name and hidden.
		if (GameManager.Screeninstance.CurrentScreen >= 0)
		{
			GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);
		}
		AdIntegrate.instance.hideTheBannerAd();
	}

	private void updatePaddlesUnlockData()
	{
		ProgressManager.PremiumPaddlesProgress premiumPaddlesProgress = new ProgressManager.PremiumPaddlesProgress();
		premiumPaddlesProgress.tierIndex = tierIndex;
		premiumPaddlesProgress.paddleIndex = paddleIndex;
		if (isTrailPaddle)
		{
			// Trial entries start at full durability and go into the trial list, after which the
			// stored SpinFreeTrial key is removed.
			premiumPaddlesProgress.currentDurability = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].durabilty * 250;
			ProgressManager.instance.data.trailPremiumPaddles.Add(premiumPaddlesProgress);
			if (PlayerPrefs.HasKey("SpinFreeTrial"))
			{
				PlayerPrefs.DeleteKey("SpinFreeTrial");
			}
		}
		else
		{
			premiumPaddlesProgress.currentDurability = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].durabilty * 250;
			// A purchase replaces any earlier progress entry for the same paddle;
			// premiumPaddleProgressIndex returns -1 when there is none.
			premiumPaddlesProgress.status = 0;
			int progressIndex = GameManager.instance.premiumPaddleProgressIndex(tierIndex, paddleIndex);
			if (progressIndex > -1)
			{
				ProgressManager.instance.data.premiumPaddlesProgress.RemoveAt(progressIndex);
			}
			ProgressManager.instance.data.premiumPaddlesProgress.Add(premiumPaddlesProgress);
			// The analytics event name is the title in title case, placed after a fixed prefix.
			string theString = Utilities.ToTitleCase(GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].paddleTitle);
			theString = "Unlock_PPadl_" + theString;
			AnalyticsManager.instance.logEvent(theString, "Unlocked", ProgressManager.instance.data.playerID);
			// Removes the first trial entry for this paddle because the purchase supersedes it;
			// the break keeps the loop index valid after the removal.
			for (int i = 0; i < ProgressManager.instance.data.trailPremiumPaddles.Count; i++)
			{
				ProgressManager.PremiumPaddlesProgress premiumPaddlesProgress2 = ProgressManager.instance.data.trailPremiumPaddles[i];
				if (premiumPaddlesProgress2.tierIndex == tierIndex && premiumPaddlesProgress2.paddleIndex == paddleIndex)
				{
					ProgressManager.instance.data.trailPremiumPaddles.RemoveAt(i);
					break;
				}
			}
			GameManager.Packinstance.updateIfAllPremiumPaddlesUnlocked();
		}
	}

	public override void OnHide(Utilities.callback cb)
	{
		base.OnHide(cb);
		// Clears the close lock that other popups set, such as ReplayPopUp in its OnEnable.
		GameManager.instance.IsCloseBtnDisabled = false;
		GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
		if (spinWheelItemDisplaying)
		{
			if (PremiumPaddlesPurchasedPopup.onHidePopupEvent != null)
			{
				PremiumPaddlesPurchasedPopup.onHidePopupEvent();
			}
			// Cleared after firing so the same handlers do not run again on a later hide.
			PremiumPaddlesPurchasedPopup.onHidePopupEvent = null;
		}
		AdIntegrate.instance.showTheBannerAd();
		// Pushes the updated paddle progress to the server once the popup closes.
		DynamoDBInitializerScript.instance.CallPutPlayerProgressData();
	}

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PremiumPaddlesPurchasedPopup);
	}
}
