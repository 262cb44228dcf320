/*
 * Reveals the contents of a reward pack. On enable it shows the first bonus image, title and type,
 * then calls OpenPack on the Pack script for pack 0. DisplayPackItems and IncreaseCardCount fill a
 * slot's sprite, text and quantity. DisPlayNextCard reveals the cards one tap at a time, and
 * SkipTapping reveals them all at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardsPopupScript : Popup
{
	public Image wonBonusImage;

	public Sprite[] WinningListSprites;

	public Text wonBonusTitle;

	public string[] wonBonusTitlesList;

	public Text BonusTypeText;

	public string[] BonusTypesList;

	public GameObject[] packItems;

	public Pack packscript;

	public Text instructionText;

	public GameObject SkipButton;

	[HideInInspector]
	public int PackCardsToBeDisplayedCount;

	public Sprite[] BoostCardCategorys;

	public Sprite[] RaritySprites;

	public Sprite CoinCard;

	public MultiImageButton[] CardButton;

	public Image[] RarityImage;

	public Text[] SubCategoryText;

	public Text[] QuantityText;

	public Text TotalCardsCntDsplyText;

	private void OnEnable()
	{
		wonBonusImage.sprite = WinningListSprites[0];
		wonBonusTitle.text = wonBonusTitlesList[0];
		BonusTypeText.text = BonusTypesList[0];
		DisplayPackContents(0);
	}

	public void EnableAllItemHolders()
	{
		for (int i = 0; i < packItems.Length; i++)
		{
			packItems[i].SetActive(value: true);
		}
	}

	public void DisableXtraHolders(int fromIndex)
	{
		for (int i = fromIndex; i < packItems.Length; i++)
		{
			packItems[i].SetActive(value: false);
		}
	}

	private void DisplayPackContents(int packid)
	{
		packscript.OpenPack(packid);
	}

	public void DisplayPackItems(int index, int id, int subid, string subcategory, string cardtype, int rarity)
	{
		// The card type string picks the branch. Any other type only sets the quantity. Id 9 uses
		// sprite id+subid, and id 10 uses id+subid+1, so id 9 with subid 1 gets sprite 10 and id
		// 10 with subid 0 gets sprite 11. Other boost ids use sprite id with the subcategory and a
		// rarity sprite.
		if (cardtype == "boostcard")
		{
			if (id == 9)
			{
				packItems[index].GetComponent<Image>().sprite = BoostCardCategorys[id + subid];
				SubCategoryText[index].text = string.Empty;
				RarityImage[index].gameObject.SetActive(value: false);
			}
			else if (id == 10)
			{
				packItems[index].GetComponent<Image>().sprite = BoostCardCategorys[id + subid + 1];
				SubCategoryText[index].text = string.Empty;
				RarityImage[index].gameObject.SetActive(value: false);
			}
			else
			{
				packItems[index].GetComponent<Image>().sprite = BoostCardCategorys[id];
				SubCategoryText[index].text = subcategory;
				RarityImage[index].gameObject.SetActive(value: true);
				RarityImage[index].sprite = RaritySprites[rarity];
			}
		}
		else if (cardtype == "coincard")
		{
			packItems[index].GetComponent<Image>().sprite = CoinCard;
			// The label is the id followed by localized text 87.
			SubCategoryText[index].text = id + " " + LocalizationData.instance.getText(87);
			RarityImage[index].gameObject.SetActive(value: false);
		}
		// Every slot starts at x1, and IncreaseCardCount later overwrites this with the real
		// count.
		QuantityText[index].text = "x" + 1;
	}

	public void IncreaseCardCount(int index, int count)
	{
		QuantityText[index].text = "x" + count;
	}

	/// <summary>
	/// Ends the reveal at once: buttons are turned off, the first PackCardsToBeDisplayedCount slots
	/// are shown and the rest are hidden.
	/// </summary>
	public void SkipTapping()
	{
		instructionText.gameObject.SetActive(value: false);
		for (int i = 0; i < PackCardsToBeDisplayedCount; i++)
		{
			CardButton[i].interactable = false;
		}
		EnableAllItemHolders();
		DisableXtraHolders(PackCardsToBeDisplayedCount);
		SkipButton.SetActive(value: false);
	}

	/// <summary>
	/// The tapped card is turned off immediately. Its sequence scales it to 0 over 0.2 s and then
	/// back to 1 almost instantly, so it is at full size when it is shown again. The next card is
	/// set to scale 0 at time 0, grows in over 0.2 s after that, and becomes the only tappable one.
	/// After the last card, the same finish as SkipTapping runs.
	/// </summary>
	public void DisPlayNextCard(int index)
	{
		Sequence s = DOTween.Sequence();
		s.Append(packItems[index].GetComponent<RectTransform>().DOScale(0f, 0.2f));
		packItems[index].SetActive(value: false);
		s.Append(packItems[index].GetComponent<RectTransform>().DOScale(1f, 0.0001f));
		CardButton[index].interactable = false;
		if (index < PackCardsToBeDisplayedCount - 1)
		{
			s.Insert(0f, packItems[index + 1].GetComponent<RectTransform>().DOScale(0f, 0f));
			s.Append(packItems[index + 1].GetComponent<RectTransform>().DOScale(1f, 0.2f));
			CardButton[index + 1].interactable = true;
			packItems[index + 1].gameObject.SetActive(value: true);
		}
		else
		{
			instructionText.gameObject.SetActive(value: false);
			SkipButton.SetActive(value: false);
			EnableAllItemHolders();
			DisableXtraHolders(PackCardsToBeDisplayedCount);
		}
	}

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.DailyRewardsPopup);
	}
}
