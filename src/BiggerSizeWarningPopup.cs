/*
 * Shows a warning text passed in through popup data. OnEnable writes the stored text to the label
 * only when the stored index is 0; for any other index, the label keeps its earlier text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BiggerSizeWarningPopup : Popup
{
	public Text warningMsgText;

	private string msg;

	private int msgIndex;

	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		if (data.isData)
		{
			msgIndex = data.data;
			msg = data.msg;
		}
		base.OnShow(cb, data);
	}

	private void OnEnable()
	{
		if (msgIndex == 0)
		{
			warningMsgText.text = msg;
		}
	}

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.BiggerSizeWarningPopup);
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
	}
}
