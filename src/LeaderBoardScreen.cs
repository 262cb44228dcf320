/*
 * Drives the leaderboard screen, which holds two panels: the season ranking and a list of recent
 * winners. When the screen is enabled, it sends the player's score to the server, fetches the
 * ranking and fills a fixed set of row widgets, showing a loading screen until the callbacks
 * finish. If the saved progress marks the player as a winner, it opens the winners list on its own
 * and later offers the prize pack popup. The static fromPackClaim flag lets the pack claim flow
 * re-enable this screen without reloading it. The back button steps between these states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Amazon.DynamoDBv2.Model;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderBoardScreen : Screens
{
	/// <summary>
	/// Row widgets for the season ranking, filled by index. Each text's parent must hold an Image,
	/// and that Image's parent is the whole row, as Start expects.
	/// </summary>
	public Text[] PosNumTxt = new Text[25];
	public Text[] NameTxt = new Text[25];
	public Text[] ValueNumTxt = new Text[25];
	public Image[] top3PlayersImage;
	public Image[] top3PlayersPackImage;

	/// <summary>
	/// Row widgets for the winners list. Indexes 0 to 2 are podium slots and do not use the row
	/// background caches.
	/// </summary>
	public Text[] WinnerPosNumTxt = new Text[25];
	public Text[] WinnerNameTxt = new Text[25];
	public Text[] WinnerValueNumTxt = new Text[25];
	public Text[] WinnerWonPacksTxt = new Text[25];
	public Button ViewRecentWinners;
	public GameObject ViewGoogleLeaderboard;

    public Text UserPosNumTxt;
	public Text UserNameTxt;
	public Text UserValueNumTxt;
    public GameObject gameObjTitle;
    public GameObject gameObjCloseButton;
    /// <summary>
    /// No shown code assigns or reads this.
    /// </summary>
    IEnumerator download;

	public GameObject screenHolder;
	public GameObject leaderBoard, winnnerLeaderBoard;
    public Color highLightColorCentre, highLightColorEdges, normalColorCentre, normalColorEdges;

    void Start()
    {
		// The static instance is set here rather than in Awake, so other code sees null until this
		// object's first Start has run.
		instance = this;
        leaderBoard.SetActive(true);
        winnnerLeaderBoard.SetActive(false);
        // Caches the background Images and row objects once, so the display methods can recolour
        // or hide rows without repeated GetComponent calls.
        rankBG = new Image[PosNumTxt.Length];
        nameBG = new Image[PosNumTxt.Length];
        valueBG = new Image[PosNumTxt.Length];
        playerTabs = new GameObject[PosNumTxt.Length];

        winnersRankBG = new Image[WinnerPosNumTxt.Length];
        winnersNameBG = new Image[WinnerPosNumTxt.Length];
        winnersValueBG = new Image[WinnerPosNumTxt.Length];
        winnersPackBG = new Image[WinnerPosNumTxt.Length];
        winnersPlayerTabs = new GameObject[WinnerPosNumTxt.Length];
        for (int i = 0; i < PosNumTxt.Length; i++)
        {
            rankBG[i] = PosNumTxt[i].rectTransform.parent.GetComponent<Image>();
            nameBG[i] = NameTxt[i].rectTransform.parent.GetComponent<Image>();
            valueBG[i] = ValueNumTxt[i].rectTransform.parent.GetComponent<Image>();
            playerTabs[i] = rankBG[i].rectTransform.parent.gameObject;


            // The winners caches are filled only from index 3 up, so entries 0 to 2 stay null. The
            // podium uses top3PlayersBGImage instead, and displayWinnersList checks for null
            // before hiding a row.
            if (i > 2)
            {
                winnersRankBG[i] = WinnerPosNumTxt[i].rectTransform.parent.GetComponent<Image>();
                winnersNameBG[i] = WinnerNameTxt[i].rectTransform.parent.GetComponent<Image>();
                winnersValueBG[i] = WinnerValueNumTxt[i].rectTransform.parent.GetComponent<Image>();
                winnersPackBG[i] = WinnerWonPacksTxt[i].rectTransform.parent.GetComponent<Image>();
                winnersPlayerTabs[i] = winnersRankBG[i].rectTransform.parent.gameObject;
            }

        }
    }

	public static LeaderBoardScreen instance = null;

	/// <summary>
	/// False only while LeaderBoardNext opens the winners list by itself, which keeps the click
	/// sound from playing. showTheWinnersList sets it back to true after use.
	/// </summary>
	private bool isBtnClicked = true;
    public override void BackButton()
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        // The ranking panel is showing, so leave for the main screen. BackButton is also the only
        // shown place that hides the banner ad that OnEnable shows.
        if (leaderBoard.activeSelf)
        {
			AdIntegrate.instance.hideTheBannerAd();
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
			screenHolder.SetActive (true);
			GameManager.Screeninstance.loadingScreen.SetActive (false);
        }
		else if (fromPackClaim)
		{
			fromPackClaim = false;
			screenHolder.SetActive (false);
			GameManager.Screeninstance.loadingScreen.SetActive (false);
			GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.MainScreen);
		}
		else
		{
			// From the winners panel, a player who still has an unclaimed prize gets the claim
			// popup instead of going back, and the winners panel stays active. Otherwise the
			// ranking panel is shown again.
			if (ProgressManager.instance.data.isLeaderboardWinner && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
			{
				ClaimTheWinningPacks();
			}
			else
			{
				winnnerLeaderBoard.SetActive(false);
				leaderBoard.SetActive(true);
				screenHolder.SetActive(true);
 				GameManager.Screeninstance.loadingScreen.SetActive (false);
			}
		}
    }

	public void showTheWinnersList()
	{
		// Offline, nothing is fetched and a warning popup is shown instead. Online, the loading
		// screen covers the panel until the winners callback runs.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection (false)) {
			leaderBoard.SetActive (false);
			winnnerLeaderBoard.SetActive (true);
			screenHolder.SetActive (false);
			GameManager.Screeninstance.loadingScreen.SetActive (true);
			winnersLoading.SetActive (true);
			StartCoroutine (DynamoDBInitializerScript.instance.getLeaderBoardWinnersDataFromServer (() => {

				displayWinnersList ();
				displayScreen ();
				if (ProgressManager.instance.data.isLeaderboardWinner) {
					
					// The delay gives the winners list time to show before the claim popup
					// appears. ClaimTheWinningPacks checks the winner flag and the connection
					// again when it fires.
					Invoke ("ClaimTheWinningPacks", 2f);
				}
			}));
		} else {
			PopupManager.popupData popupDatanew=new PopupManager.popupData();
			popupDatanew.isData = true;
			popupDatanew.data=7;
			GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp,popupDatanew);
		}
		//audio play
		if (isBtnClicked) {
			AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
		}
		isBtnClicked = true;

	}

	public void showTheGoogleplayLeaderboard()
	{
		// If the player is already signed in, the Google leaderboard opens only for login type 2.
		// Otherwise it tries to sign in and opens the leaderboard on success, whatever the login
		// type.
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			if (ProgressManager.instance != null && ProgressManager.instance.data != null && ProgressManager.instance.data.LoginType == 2) {
				PlayGamesPlatform.Instance.ShowLeaderboardUI ("YOUR_GOOGLE_PLAY_LEADERBOARD_ID");
			}
		} else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					PlayGamesPlatform.Instance.ShowLeaderboardUI ("YOUR_GOOGLE_PLAY_LEADERBOARD_ID");
				}
			});
		}


	}

	public void ClaimTheWinningPacks()
	{
		if (ProgressManager.instance.data.isLeaderboardWinner && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			//claim pack
			ProgressManager.instance.data.isLeaderboardWinner = false;
			PopupManager.popupData data = new PopupManager.popupData();
			data.isData = true;
			data.packId = ProgressManager.instance.data.leaderboardWinnerPackType;
			data.fromLeaderBoardRewards = true;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, data);
		}
	}



	/// <summary>
	/// Static, so its value outlives this instance. OnEnable skips the reload while it is true, and
	/// BackButton clears it.
	/// </summary>
	public static bool fromPackClaim;

    private void OnEnable()
    {
		if (CONTROLLER.CURRENT_LEADERBOARD_SEASON == "season_1") {
			ViewRecentWinners.gameObject.SetActive (false);
		} else {
			ViewRecentWinners.gameObject.SetActive (true);
		}
		ViewRecentWinners.gameObject.SetActive (false);
		// The Google leaderboard button is offered only for login type 2, the same value
		// OnApplicationPause checks.
		if (ProgressManager.instance.data.LoginType == 2) {
			ViewGoogleLeaderboard.SetActive (true);
		} else {
			ViewGoogleLeaderboard.SetActive (false);
		}

        // After a pack claim, the panels keep whatever state they had before the screen was
        // disabled.
        if (!fromPackClaim)
        {
            leaderBoard.SetActive(true);
            winnnerLeaderBoard.SetActive(false);
            LeaderBoardNext();
        }

		AdIntegrate.instance.showTheBannerAd();
    }

	private void LeaderBoardNext()
	{
		screenHolder.SetActive (false);
		GameManager.Screeninstance.loadingScreen.SetActive (true);
		// The player's id and name are sent with the score first. The ranking fetch starts only
		// inside that callback, so the returned position already includes this upload.
		DynamoDBInitializerScript.instance.callPutLeaderBoardDataInServer (() => {

			StartCoroutine(DynamoDBInitializerScript.instance.GetLeaderBoardDataFromServer(() => 
				{
					AnalyticsManager.instance.logEvent("Leader","LandingScreen", ProgressManager.instance.data.playerID);
					DisplayFunction();
					displayScreen();
					// A pending prize jumps straight to the winners list. Clearing isBtnClicked
					// keeps this automatic open silent.
					if (ProgressManager.instance.data.isLeaderboardWinner) {
						isBtnClicked = false;
						showTheWinnersList ();
					}
				})
			);
		}, ProgressManager.instance.data.playerID, ProgressManager.instance.data.playerName);
	}

	/// <summary>
	/// Swaps the loading overlay for the panel once data has been drawn.
	/// </summary>
	private void displayScreen()
	{
		GameManager.Screeninstance.loadingScreen.SetActive (false);
		screenHolder.SetActive (true);
	}

	public void DisplayFunction()
	{		
		LeaderboardTitle.text = "LEADERBOARD";

        // The position is 1-based and may be larger than the number of rows shown.
        int myPosFinal = GameManager.instance.LeaderBoard_Data.SeasonLeaderboard.data.current.position;

        int topersCount = GameManager.instance.LeaderBoard_Data.SeasonLeaderboard.data.top.Length;
		for (int i = 0; i < NameTxt.Length; i++)
		{
            // Rows past the number of returned entries are hidden. Returned entries past the row
            // count are ignored.
            if (i < topersCount) {
                playerTabs[i].SetActive(true);
                // The row is highlighted by matching the row's 1-based rank against the player's
                // position. For example, position 4 highlights index 3. That row shows the local
                // player name rather than the server's. A position outside the shown rows
                // highlights nothing.
                if (i + 1 == myPosFinal)
                {
                    rankBG[i].color = highLightColorEdges;
                    nameBG[i].color = highLightColorCentre;
                    valueBG[i].color = highLightColorEdges;
                    NameTxt[i].text = "" + ProgressManager.instance.data.playerName;
                }
                else {
                    rankBG[i].color = normalColorEdges;
                    nameBG[i].color =  normalColorCentre;
                    valueBG[i].color = normalColorEdges;
                    NameTxt[i].text = "" + GameManager.instance.LeaderBoard_Data.SeasonLeaderboard.data.top[i].playername;
                }
                PosNumTxt[i].text = "" + (i + 1);
                ValueNumTxt[i].text = "" + GameManager.instance.LeaderBoard_Data.SeasonLeaderboard.data.top[i].value;
            } else {
                playerTabs[i].SetActive(false);
            }
		}
		// The player's own line is always filled, using rich text bold tags.
		UserPosNumTxt.text ="<b>"+ myPosFinal.ToString ()+"</b>";
		UserNameTxt.text = "<b>"+ ProgressManager.instance.data.playerName.ToString()+"</b>";
		UserValueNumTxt.text = "<b>"+ GameManager.instance.LeaderBoard_Data.SeasonLeaderboard.data.current.value.ToString()+"</b>";
	}
	public Text LeaderboardTitle;
	public GameObject winnersLoading;
	public GameObject otherTop3PlayersBG;
	public Image[] top3PlayersBGImage;

	public Sprite[] top3BGSprites;
    private Image[] rankBG;
    private Image[] nameBG;
    private Image[] valueBG;
    private GameObject[] playerTabs;

    private Image[] winnersRankBG;
    private Image[] winnersNameBG;
    private Image[] winnersValueBG;
    private Image[] winnersPackBG;
    private GameObject[] winnersPlayerTabs;

    private void displayWinnersList()
	{		
		// Unlike the ranking, the winners list matches the player by id, not by position.
		string myId = ProgressManager.instance.data.playerID;

        int topersCount = GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top.Length;
        // These are indexed by paward.p, so p must be 0 to 4. For example, c = 2 and p = 3 gives
        // "2 Gold".
        string[] packssss = { " Steel", " Bronze", " Silver", " Gold", " Diamond"};

        // The background behind rows 4 and onward shows only when there are more than three
        // winners.
        if (topersCount <= 3)
        {
            otherTop3PlayersBG.SetActive(false);
        }
        else {
            otherTop3PlayersBG.SetActive(true);
        }
            for (int i = 0; i < WinnerPosNumTxt.Length; i++)
        {
            if (i < topersCount) {
                string currentPlayerId = GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].playerid;
                if (i > 2)
                {
                    winnersPlayerTabs[i].SetActive(true);

                    if (currentPlayerId == myId)
                    {
                        winnersRankBG[i].color = highLightColorEdges;
                        winnersNameBG[i].color = highLightColorCentre;
                        winnersValueBG[i].color = highLightColorEdges;
                        winnersPackBG[i].color = highLightColorCentre;
                        WinnerNameTxt[i].text = "" + ProgressManager.instance.data.playerName;
                    }
                    else {
                        winnersRankBG[i].color = normalColorEdges;
                        winnersNameBG[i].color = normalColorCentre;
                        winnersValueBG[i].color = normalColorEdges;
                        winnersPackBG[i].color = normalColorCentre;
                        WinnerNameTxt[i].text = "" + GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].playername;
                    }
                    WinnerValueNumTxt[i].text = "" + GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].value;
                }
                else
                {
                    // Podium slot: sprite 1 marks the local player and sprite 0 everyone else. The
                    // picture loads in its own coroutine, so it can arrive after the rest of the
                    // list is drawn.
                    if (currentPlayerId == myId)
                    {
                        top3PlayersBGImage[i].sprite = top3BGSprites[1];
                        WinnerNameTxt[i].text = "" + ProgressManager.instance.data.playerName;
                    }
                    else {
                        top3PlayersBGImage[i].sprite = top3BGSprites[0];
                        WinnerNameTxt[i].text = "" + GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].playername;
                    }
                    string pic = GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].picid;
                    StartCoroutine(getWinnersProfilePicture(pic, i));
                    // The same paward.p value picks the small pack image, so it must also be a
                    // valid index into ClaimedPackImgsSmall.
                    top3PlayersPackImage[i].sprite = GameManager.Packinstance.ClaimedPackImgsSmall [GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top [i].paward.p];
                    WinnerValueNumTxt[i].text = "" + GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].value + " XP";
                }
                WinnerPosNumTxt[i].text = "" + (i + 1);
                WinnerWonPacksTxt[i].text = "" + GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].paward.c + packssss[GameManager.instance.leaderBoardWinnersList.SeasonLeaderboard.data.top[i].paward.p];
            } else if (winnersPlayerTabs[i] != null) {
                winnersPlayerTabs[i].SetActive(false);
            }
		}


		winnersLoading.SetActive (false);

	}

    private System.Collections.IEnumerator getWinnersProfilePicture(string url,int index)
	{
		// An empty id shows the default picture. An id longer than two characters is downloaded as
		// a URL. A shorter one names a bundled sprite, so "7" loads ProfilePictures/7; int.Parse
		// throws if it is not a number.
		if(!string.IsNullOrEmpty(url))
		{
			if (url.Length > 2){
				Texture2D ProfilePic2D = new Texture2D(4,4,TextureFormat.ARGB32, false);

				WWW www = new WWW(url);

				yield return www;

				if(www.isDone)
				{
					// If the download reports an error, the image keeps its previous sprite, and
					// the step below processes that sprite.
					if(www.error == null || www.error == string.Empty)
					{
						www.LoadImageIntoTexture(ProfilePic2D);

						top3PlayersImage[index].sprite = Sprite.Create(ProfilePic2D,new Rect(0,0,ProfilePic2D.width,ProfilePic2D.height),new Vector2());
					}
				}
			}else{
				top3PlayersImage[index].sprite = Resources.Load<Sprite> ("ProfilePictures/"+int.Parse(url));
			}

			//  profilecircle
			Texture2D offerTexture = CONTROLLER.CalculateTexture (((Texture2D)top3PlayersImage [index].sprite.texture).height, ((Texture2D)top3PlayersImage [index].sprite.texture).width, ((Texture2D)top3PlayersImage [index].sprite.texture).width / 2, ((Texture2D)top3PlayersImage [index].sprite.texture).width / 2, ((Texture2D)top3PlayersImage [index].sprite.texture).width / 2, ((Texture2D)top3PlayersImage [index].sprite.texture));
			Rect rec1 = new Rect (0, 0, offerTexture.width, offerTexture.height);
			Sprite spriteToUse1 = Sprite.Create (offerTexture, rec1, new Vector2 (0.5f, 0.5f), 100);
			top3PlayersImage[index].sprite = spriteToUse1;
		}else{
			top3PlayersImage [index].sprite = GameManager.Packinstance.DefaultProfilePic;
		}
	}

	private static Action<bool> agh;
    private void OnApplicationPause(bool pause)
    {
        // When the app resumes, a login type 2 player who is no longer signed in is logged out.
        // This is done by pressing the profile popup's logout button and then the warning popup's
        // yes button, in that order, with no user input.
        if (!pause && ProgressManager.instance.data.LoginType == 2)
        {
            if (!Social.localUser.authenticated)
            {
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, new PopupManager.popupData());
                GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PlayerProfilePopUp]
                .GetComponent<PlayerProfilePopUp>().LogoutButton();
                GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.WarningPopUp]
                .GetComponent<WarningMsg>().YesButton();
            }
        }
    }

}
