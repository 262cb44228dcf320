/*
 * Popup for creating a guest profile or editing the profile picture, chosen from a snapping scroll
 * list. Enabling fills the list with 39 pictures in shuffled order and scrolls to a starting item.
 * The snap callback records the centred slot, and picIndices maps that slot back to a picture ID
 * on confirm. For a new guest, confirming resets player data while keeping cached fields, assigns
 * a random player ID and starting balances, registers the guest and moves on.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuestuserRegistration : Popup
{
    Sequence Sqnce;

    public GameObject profilePicturePrefab;
    public GameObject parentGameObject;
    public UI_AutoSnap snapScript;
    private int profileIndex;

    private bool isEditingProfile;
    private int existingPicIndex;
    public Text popupTitle;

    /// <summary>
    /// Instantiated items, one per slot; picIndices[i] is the picture ID shown in slot i.
    /// </summary>
    GameObject[] profilePictures;
    List<int> picIndices = new List<int>();

    /// <summary>
    /// Pool from which AssignRandomly draws picture IDs without replacement.
    /// </summary>
    List<int> numbers = new List<int>();

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // isData marks editing an existing profile, which changes the title, the confirm path and
        // the close path.
        isEditingProfile = data.isData;


        if (isEditingProfile)
        {
            popupTitle.text = "EDIT PROFILE";
        }
        else
        {
            popupTitle.text = "GUEST USER";
        }

        base.OnShow(cb, data);
    }

    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.GuestUserRegistration);

        // When editing, closing returns to the player profile popup.
        if (isEditingProfile)
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, new PopupManager.popupData());
    }

    public void playAsGuestButtonClicked()
    {

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (isEditingProfile)
        {
            // profileIndex is the slot last reported by the snap callback; picIndices turns it
            // into the picture ID.
            ProgressManager.instance.data.PicID = picIndices[profileIndex];
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else
        {
            // Caches fields before PlayerData is replaced and restores them afterwards, so those
            // fields survive the reset; these three calls must keep this order.
            DynamoDBInitializerScript.instance.cacheRequiredPlayeData();
            ProgressManager.instance.data = new PlayerData();
            DynamoDBInitializerScript.instance.retreiveRequiredPlayerDataFromCachedData();
            ProgressManager.instance.data.PicID = picIndices[profileIndex];

            // A new GUID becomes the guest's player ID, which is then set on both analytics
            // services.
            ProgressManager.instance.data.playerID = System.Guid.NewGuid().ToString();

            if (GoogleUA.gua != null) 
                GoogleUA.gua.setUserID(ProgressManager.instance.data.playerID);

            AnalyticsManager.instance.setUserId(ProgressManager.instance.data.playerID);

            ProgressManager.instance.data.playerCredits = 1000;
            ProgressManager.instance.data.playerCash = 500;

            ProgressManager.instance.data.extraCoins = 1000;
            ProgressManager.instance.data.extraCash = 500;

            ProgressManager.instance.data.playerXP = 0;
            ProgressManager.instance.data.playerXPInCurrentSeason = 0;

            // The login type is set before the guest account is created.
            ProgressManager.instance.data.syncStartedLoginType = (int)CONTROLLER.syncType.Guest;
            DynamoDBInitializerScript.instance.CallCreateAuthenticatedGuestUser();

            // If opened from a push notification, goes to that notification's target screen
            // instead of the main screen.
            if (!CONTROLLER.isThroughPushNotification)
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
            }
            else
            {
                CheckForDeepLinking.instance.DeepLinkToScreen(CONTROLLER.callOfActionId, 0);
            }


            if (AnalyticsManager.instance.track)
            {

                GoogleUA.gua.sendEventHit("LoginScreen", "GuestLogin");
                AnalyticsManager.instance.FlurryEvent("LoginScreen" + "/" + "GuestLogin");

                AnalyticsManager.instance.logEvent("LoginScreen", "GuestLogin", ProgressManager.instance.data.playerID);
            }

            PlayerPrefs.SetString("PlayerLoggedIn", "true");
        }
        // Both paths hide the popup and start ads.
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.GuestUserRegistration);
        AdIntegrate.instance.startTheMopubAds();
    }

    public void registerNowButtonClicked()
    {
        // CloseButton already plays the close sound, hides the popup and reopens the profile popup
        // when editing.
        CloseButton();
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.GuestUserRegistration);
    }

    public void onClick(GameObject selectedObject)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        snapScript.CenterOnItem(selectedObject.GetComponent<RectTransform>(), int.Parse(selectedObject.name), 0.3f);
    }

    public void loadPrfilePictures()
    {
        for (int i = 0; i < 39; i++)
        {
            numbers.Add(i);
        }

        if (profilePictures == null)
        {
            profilePictures = new GameObject[39];
        }

        picIndices.Clear();
        // Each slot gets a randomly drawn picture; the slot whose picture matches the current
        // PicID is remembered for editing.
        for (byte i = 0; i < profilePictures.Length; i++)
        {
            profilePictures[i] = Instantiate(profilePicturePrefab);

            var randNumber = AssignRandomly();
            picIndices.Add(randNumber);
            if (randNumber == ProgressManager.instance.data.PicID)
            {
                existingPicIndex = i;
            }

            profilePictures[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("ProfilePictures/" + randNumber);
            // Each item is named with its slot number so that onClick can parse it back.
            profilePictures[i].transform.name = "" + i;
            profilePictures[i].SetActive(true);
            profilePictures[i].transform.SetParent(parentGameObject.transform, false);
            profilePictures[i].transform.localScale = Vector3.one;

        }

        StartCoroutine(updateContentPosition());


    }

    IEnumerator updateContentPosition()
    {
        // Waits until the end of the frame so the new items are laid out before their positions
        // are measured.
        yield return new WaitForEndOfFrame();

        // New guests start at slot 1; editing starts at the current picture's slot.
        int index = 1;

        if (isEditingProfile)
        {
            index = existingPicIndex;
        }
        // Shifts the content by the gap between its own position and the target item's in scroll
        // rect space, bringing that item to the scroll rect's origin, then reruns the snap setup.
        snapScript.mContent.localPosition = (Vector2)snapScript.mScrollRect.transform.InverseTransformPoint(snapScript.mContent.position) - (Vector2)snapScript.mScrollRect.transform.InverseTransformPoint(profilePictures[index].GetComponent<RectTransform>().position);

        snapScript.OnEnable();
    }

    int AssignRandomly()
    {
        // Example: for pool [4, 9, 2] and index 1, it returns 9 and leaves [4, 2].
        var index = Random.Range(0, numbers.Count);
        var result = numbers[index];
        numbers.RemoveAt(index);


        return result;
    }
    public void OnEnable()
    {
        loadPrfilePictures();
        // Subscribes to the static snap event; OnDisable removes the handler again.
        UI_AutoSnap.snapFix += OnSnap;
    }

    private void OnSnap(int index)
    {
        profileIndex = index;
    }

    private void OnDisable()
    {

        UI_AutoSnap.snapFix -= OnSnap;
        // Destroys every created item and clears the array, so the next enable builds a fresh
        // list.
        if (profilePictures != null)
        {

            for (byte i = 0; i < profilePictures.Length; i++)
            {
                Destroy(profilePictures[i]);
            }
        }
        profilePictures = null;
    }
}
