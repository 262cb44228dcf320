/*
 * Shows the registration popup, which also serves as the profile editor. isData on the popup data
 * picks the mode: with it set, the fields are filled from saved progress and the password field is
 * hidden. On enable it builds a carousel of 39 profile pictures in random order. The centered slot
 * comes from UI_AutoSnap's snapFix broadcast, and Submit maps that slot through picIndices to a
 * picture ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UserRegistrationPopUp : Popup {

    public GameObject profilePicturePrefab;
    public GameObject parentGameObject;
    public UI_AutoSnap snapScript;
    private GameObject[] profilePictures;
    /// <summary>
    /// picIndices maps a carousel slot to its picture ID; numbers is the pool of IDs still to be
    /// drawn while the carousel is built.
    /// </summary>
    private List<int> picIndices = new List<int>();
    private List<int> numbers = new List<int>();
    private int profileIndex;
    private bool isEditingProfile;
    private int currentProfileIndex;
    public GameObject passwordInputFieldObj;
	public Toggle privacyToggle;
	public Text popupTitle;

	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		isEditingProfile = data.isData;
		if (isEditingProfile)
		{
			UserRegistrationScript.instance.email.text = ProgressManager.instance.data.PlayerEmail;
			UserRegistrationScript.instance.confirmEmail.text = ProgressManager.instance.data.PlayerEmail;
			UserRegistrationScript.instance.username.text = ProgressManager.instance.data.playerName;
			passwordInputFieldObj.SetActive(false);
			popupTitle.text = "EDIT PROFILE";
		}
		else
		{
			passwordInputFieldObj.SetActive(true);
			popupTitle.text = " REGISTRATION";
		}
		base.OnShow(cb, data);
	}
	/// <summary>
	/// In edit mode closing goes back to the player profile popup; in registration mode it just
	/// hides.
	/// </summary>
	public override void CloseButton()
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserRegistrationPopUp);
        if (isEditingProfile)
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, new PopupManager.popupData());
        }
    }

    public void Submit()
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        // Neither path runs until the privacy toggle is on; otherwise a warning popup opens with
        // code 34.
        if (!privacyToggle.isOn)
        {
			PopupManager.popupData ob;
			ob = new PopupManager.popupData();
			ob.isData = true;
			ob.data = 34;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, ob);
			return;
        }

		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserRegistrationPopUp);

		if (isEditingProfile && UserRegistrationScript.instance.ValidateUpdationForm())
        {
            string email = UserRegistrationScript.instance.email.text;
            string username = UserRegistrationScript.instance.username.text;
            // profileIndex is the slot last reported by OnSnap, mapped through picIndices to the
            // picture ID shown in that slot.
            int picID = picIndices[profileIndex];

            DynamoDBInitializerScript.instance.callUpdatePlayerNewDetails(ProgressManager.instance.data.PlayerEmail, email, username, picID);
			PopupManager.popupData ob;
			ob = new PopupManager.popupData();
			ob.isData = true;
			ob.data = 33;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, ob);
		}
		else if (!isEditingProfile && UserRegistrationScript.instance.ValidateRegisterForm())
        {
            ProgressManager.instance.data.PicID = picIndices[profileIndex];
            UserRegistrationScript.instance.LoginLoadingScreen.SetActive(true);
            UserRegistrationScript.instance.callValidateEmailID();
        }
    }

    public void onClick(GameObject selectedObject)
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
		// The object's name is its slot index, set in loadPrfilePictures, so it parses back to the
		// index the snap script centers on.
		snapScript.CenterOnItem(selectedObject.GetComponent<RectTransform>(), int.Parse(selectedObject.name), 0.3f);
    }

    public void loadPrfilePictures()
    {

        // Adds IDs 0 to 38 to the pool. Each draw removes one, so each build gives every slot a
        // distinct ID and empties the pool again.
        for (int i = 0; i < 39; i++)
        {
            numbers.Add(i);
        }

        if (profilePictures == null)
        {
            profilePictures = new GameObject[39];
        }
        picIndices.Clear();
        for (byte i = 0; i < profilePictures.Length; i++)
        {
            profilePictures[i] = Instantiate(profilePicturePrefab);
            int randomNumber = AssignRandomly();
            picIndices.Add(randomNumber);
            // In edit mode, remembers which slot got the saved picture so the carousel can open
            // centered on it.
            if (isEditingProfile && ProgressManager.instance.data.PicID == randomNumber)
            {
                currentProfileIndex = i;
            }
            profilePictures[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("ProfilePictures/" + randomNumber);
            profilePictures[i].transform.name = "" + i;
            profilePictures[i].SetActive(true);
            profilePictures[i].transform.SetParent(parentGameObject.transform, false);
            profilePictures[i].transform.localScale = Vector3.one;
        }
        StartCoroutine(updateContentPosition());
    }

    /// <summary>
    /// Waits for the end of the frame so the layout has placed the new pictures before their
    /// positions are read. It then shifts the content by the difference between its own position
    /// and the target slot's, both in the scroll rect's space, which brings that slot to the
    /// center. The target is slot 1, or the saved picture's slot in edit mode.
    /// </summary>
    IEnumerator updateContentPosition()
    {
        yield return new WaitForEndOfFrame();
        int index = 1;
        if (isEditingProfile)
        {
            index = currentProfileIndex;
        }
        snapScript.mContent.localPosition = (Vector2)snapScript.mScrollRect.transform.InverseTransformPoint(snapScript.mContent.position)
        - (Vector2)snapScript.mScrollRect.transform.InverseTransformPoint(profilePictures[index].GetComponent<RectTransform>().position);
        snapScript.OnEnable();
    }

    private int AssignRandomly()
    {
        //generates a random picture picID for a profile 
        int RandomNumber = UnityEngine.Random.Range(0, numbers.Count);
        int chosenPic = numbers[RandomNumber];
        numbers.RemoveAt(RandomNumber);
        return chosenPic;
    }

    public void OnEnable()
    {
		privacyToggle.isOn = false;
		loadPrfilePictures();
        // Subscribed here and removed in OnDisable, so only an enabled popup receives snap
        // updates.
        UI_AutoSnap.snapFix += new UI_AutoSnap.snapBroadcasts(OnSnap);
    }

    private void OnSnap(int index)
    {
        profileIndex = index;
    }

    /// <summary>
    /// Destroys the pictures and clears the array, so the next enable builds a new set with a new
    /// random order.
    /// </summary>
    void OnDisable()
    {
        UI_AutoSnap.snapFix -= new UI_AutoSnap.snapBroadcasts(OnSnap);

        //de-allocate profile images
        if (profilePictures != null)
        {
            for (byte i = 0; i < profilePictures.Length; i++)
            {
                Destroy(profilePictures[i]);
            }
        }

        profilePictures = null;
    }

	public void privacyPolicy()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		GameManager.instance.privacyPolicy();
	}
	public void termsOfUse()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		GameManager.instance.termsOfUse();
	}
}
