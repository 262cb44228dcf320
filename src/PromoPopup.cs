/*
 * Shows an offer popup whose button label, title and target screen come from the popup data;
 * pressing the button closes it and opens that screen. A scene change handler is attached in Awake
 * and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PromoPopup : Popup
{
	public RawImage offerImage;
	public Text btnName;
	public Text title;
	private int index;
	void OnEnable()
	{
	}
	void Awake()
	{
		SceneManager.activeSceneChanged += OnNewScene;
	}
	void OnDestroy()
	{
		SceneManager.activeSceneChanged -= OnNewScene;
	}
	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		// Without isData, the fields keep the values from the previous showing.
		if (data.isData)
		{
			btnName.text = data.btnName.ToUpper();
			title.text = data.title;
			index = data.data;
		}
		base.OnShow(cb,data);
	}

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.OfferPopup);
	}

	public void BtnCallback()
	{
		CloseButton();
		// index is cast directly, so data.data must hold a valid ScreenManager.ScreenName value.
		GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)index);
	}

	private void OnNewScene(Scene prev, Scene curr)
	{
	}
}
