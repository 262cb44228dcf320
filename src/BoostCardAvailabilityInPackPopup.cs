/*
 * Displays a message supplied through popup data. The store button and the close button both only
 * hide this popup.
 */
using UnityEngine.UI;

public class BoostCardAvailabilityInPackPopup : Popup
{
	public Text MsgText;

	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		if (data.isData)
		{
			MsgText.text = data.msg;
		}
		base.OnShow(cb, data);
	}

	private void OnEnable()
	{
	}

	public void StoreButton()
	{
		CloseButton();
	}

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.BoostcardAvailabilityInpackPopup);
	}
}
