/*
 * Bridges an Android native plugin to the game's screens by handling incoming intents and device
 * location. Start and OnApplicationPause ask the plugin for any pending intent, and the plugin
 * answers through onNewIntent, which parses a screen id and hands it to DeepLinkToScreen to open
 * the matching menu or popup. Separately, getLocation asks the plugin for a location, and the
 * reply arrives in currentLocationReceived. That method fills the location fields and, when a
 * device registration id exists, starts registerUserDevice to post them with player data. The
 * plugin handle objNative1 is created lazily by whichever of Start or CheckForAnyNewIntent runs
 * first.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class CheckForDeepLinking : MonoBehaviour
{
	/// <summary>
	/// Shared plugin handle: created once with the current activity as both context and activity,
	/// then reused for intent checks and the country lookup.
	/// </summary>
	public AndroidJavaObject objNative1;
	private AndroidJavaObject playerActivityContext1;
	public static CheckForDeepLinking instance;
	/// <summary>
	/// Filled by currentLocationReceived and sent by registerUserDevice; they stay 0 or empty when
	/// the reply lacks a field or gives "None".
	/// </summary>
	float UserLocationLatitude , UserLocationLongitude;
	string userCity=string.Empty,userState=string.Empty,userCountry=string.Empty,userPostalCode=string.Empty;
	
	void Awake ()
	{
		// Static access point; if several instances exist, the last one to run Awake wins.
		instance = this;
	}
	
	void Start(){
		// Runs before the null check below, and already creates objNative1, so the block after
		// getLocation only runs if that creation left it null.
		CheckForAnyNewIntent();
		
		getLocation();
			if(objNative1 == null){
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				playerActivityContext1 = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				
				AndroidJavaClass pluginClass = new AndroidJavaClass("com.solvira.android.NativeAndroid");
				if(pluginClass != null){
					objNative1 = pluginClass.CallStatic<AndroidJavaObject>("instance");
					objNative1.Call("setContext", playerActivityContext1);
					objNative1.Call("setActivity", playerActivityContext1);
				}
			}
			
			// Country lookup runs only while neither key is stored, and is saved only when the
			// plugin returns more than one character, so a failed lookup is retried on the next
			// start.
			if(!PlayerPrefs.HasKey("COUNTRY_NAME_DETECTED")){
				if(!PlayerPrefs.HasKey("COUNTRY_NAME")){
					if(objNative1 != null){
						CONTROLLER.COUNTRY_NAME = objNative1.Call<string>("getTheCountryName");
						if(CONTROLLER.COUNTRY_NAME != null && CONTROLLER.COUNTRY_NAME.Length > 1){
							PlayerPrefs.SetString("COUNTRY_NAME",CONTROLLER.COUNTRY_NAME);
							PlayerPrefs.SetInt("COUNTRY_NAME_DETECTED" , 1);
						}
					}
				}
			}
		}
		
		public void OnApplicationPause (bool isPaused)
		{
			// Resuming the app re-checks for an intent that arrived while it was in the
			// background.
			if (isPaused == false) {
				CheckForAnyNewIntent();
			}
		}
		
		
		void testToFreeAssetsDeepLink(){
			// Integer Range excludes the upper bound, so this yields 0 to 2 and opens screen 17,
			// 18 or 19.
			int ran = UnityEngine.Random.Range(0,3);
			
			DeepLinkToScreen(17+ran);
		}
		
		public void CheckForAnyNewIntent(){
			
			
			if(objNative1 == null){
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				playerActivityContext1 = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				
				AndroidJavaClass pluginClass = new AndroidJavaClass("com.solvira.android.NativeAndroid");
				if(pluginClass != null){
					objNative1 = pluginClass.CallStatic<AndroidJavaObject>("instance");
					objNative1.Call("setContext", playerActivityContext1);
					objNative1.Call("setActivity", playerActivityContext1);
				}
			}
			// Asks the plugin to deliver any pending intent as a message to the GameObject named
			// "DeepLinkingReceiver", method onNewIntent.
			objNative1.Call("checkAnyNewIntent", "INTERNAL_DEEPLINKING", "DeepLinkingReceiver" , "onNewIntent");
		}
		
		public void onNewIntent(string data){
			Debug.Log ("data from Native to unity ---  >" + data);
			
			if(data == string.Empty){
				return ;
			}
			
			// Fields are separated by '|': field 1 is the screen id and, for ids 20 and 21, field
			// 2 is the reward value. For example, "x|20|500" calls DeepLinkToScreen(20, 500).
			string[] spllitStr = data.Split("|"[0]);
			
			int screenId = int.Parse(spllitStr[1]);
			
			if(screenId >= 0 && screenId <= 21){
				// With no stored login flag, the id is remembered on CONTROLLER and the login
				// screen is shown. With a stored flag other than "true", the link is dropped.
				if(PlayerPrefs.HasKey("PlayerLoggedIn")){
					if(PlayerPrefs.GetString("PlayerLoggedIn") == "true"){
						if(screenId == 20 || screenId == 21){
							int rewardValue = int.Parse(spllitStr[2]);
							DeepLinkToScreen(screenId,rewardValue);
						}
						else{
							DeepLinkToScreen(screenId);
						}
					}
				}
				else{
					CONTROLLER.isThroughPushNotification = true;
					CONTROLLER.callOfActionId = screenId;
					GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoginScreen);
				}
			}
		}
		
		public void DeepLinkToScreen(int screenNum , int value = 0){
			
			// Nothing happens unless the saved login type is positive. Otherwise the main screen
			// is shown first, and the id then picks an action on it; id 0 stops at the main
			// screen.
			if(ProgressManager.instance.data.LoginType > 0){
				CONTROLLER.FROM_NOTIFICATION = true;
				
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
				
				if(screenNum == 1){
					MainScreen.instance.QuickPlay();
				}
				else if(screenNum == 2){
					MainScreen.instance.Challenges(0);
				}
				else if(screenNum == 3){
					MainScreen.instance.Challenges(1);
				}
				else if(screenNum == 4){
					MainScreen.instance.Challenges(2);
				}
				else if(screenNum == 5){
					MainScreen.instance.Tournament(0);
				}
				else if(screenNum == 6){
					MainScreen.instance.Tournament(1);
				}
				else if(screenNum == 7){
					MainScreen.instance.Tournament(2);
				}
				else if(screenNum == 8){
					MainScreen.instance.WonderWorldTour();
				}
				else if(screenNum == 9){
					MainScreen.instance.Achievements();
				}
				else if(screenNum == 10){
					MainScreen.instance.Leaderboards();
				}
				else if(screenNum == 11){
					MainScreen.instance.SpinWheelNext();
				}
				else if(screenNum == 12){
					// Store ids map to tabs out of order: 12 opens tab 0, 13 tab 2, 14 tab 1, 15
					// tab 3.
					GameManager.instance.storeTab = 0;
					MainScreen.instance.Store();
				}
				else if(screenNum == 13){
					GameManager.instance.storeTab = 2;
					MainScreen.instance.Store();
				}
				else if(screenNum == 14){
					GameManager.instance.storeTab = 1;
					MainScreen.instance.Store();
				}
				else if(screenNum == 15){
					GameManager.instance.storeTab = 3;
					MainScreen.instance.Store();
				}
				else if(screenNum == 16){
					MainScreen.instance.FreeRewards();
				}
				else if(screenNum == 17){
					// Screens 17 to 19 offer a free asset for one match only while the matching
					// unlock count is below its limit. The asset type is stored in PlayerPrefs and
					// passed in the popup data with the same value.
					if(ProgressManager.instance.data.locationsUnlocked.Count < 16){
						GameManager.PopUpinstance.CloseOverLayedPopup();
						PopupManager.popupData d = new PopupManager.popupData();
						d.data = 1;
						PlayerPrefs.SetInt("freeAssetType",1);
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup,d);
					}
				}
				else if(screenNum == 18){
					if(ProgressManager.instance.data.tablesUnlocked.Count < 15){
						GameManager.PopUpinstance.CloseOverLayedPopup();
						PopupManager.popupData d = new PopupManager.popupData();
						d.data = 2;
						PlayerPrefs.SetInt("freeAssetType",2);
						
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup,d);
					}
				}
				else if(screenNum == 19){
					// Paddle unlocks add shapes, materials and stickers together; the popup shows
					// only while that total is below 86.
					int paddleUnlocked = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count +ProgressManager.instance.data.PaddleStickersUnlocked.Count;
					
					if(paddleUnlocked < 86){
						GameManager.PopUpinstance.CloseOverLayedPopup();
						PopupManager.popupData d = new PopupManager.popupData();
						d.data = 3;
						PlayerPrefs.SetInt("freeAssetType",3);
						
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup,d);
					}
				}
				else if(screenNum == 20){
					// Ids 20 and 21 show the same reward popup with the value from the intent, and
					// differ only in packId: 1 for 20, 0 for 21.
					GameManager.Packinstance.IsRewardFromPushNotification = true;
					
					PopupManager.popupData d = new PopupManager.popupData();
					d.packId = 1;
					d.isData = true;
					d.data = value;
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp,d);
				}
				else if(screenNum == 21){
					GameManager.Packinstance.IsRewardFromPushNotification = true;
					
					PopupManager.popupData d = new PopupManager.popupData();
					d.packId = 0;
					d.isData = true;
					d.data = value;
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp,d);
				}
			}
		}
		
		
		
		
		public string getAPIversion ()
		{
			// Returns the device's SDK_INT as a string, for example "30".
			using (AndroidJavaClass androidJC = new AndroidJavaClass ("android.os.Build$VERSION"))
				return "" + androidJC.GetStatic<int> ("SDK_INT");
		}
		
		
		protected void getLocation(){
			AndroidJavaObject objNative = null;
			AndroidJavaObject playerActivityContext =  null;
			
			// Requests a location only while CONTROLLER.requestedForLocation is false. The reply
			// goes by message to this GameObject's currentLocationReceived.
			if(objNative == null && CONTROLLER.requestedForLocation == false){
					AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					playerActivityContext = jc.GetStatic<AndroidJavaObject> ("currentActivity");
					AndroidJavaClass pluginClass = new AndroidJavaClass("com.solvira.android.NativeAndroid");
					if(pluginClass != null){
						objNative = pluginClass.CallStatic<AndroidJavaObject>("instance");
						objNative.Call("setContext", playerActivityContext);
						objNative.Call("setActivity", playerActivityContext);
						objNative.Call("setTheDebugLevel", "false");
						objNative.Call("getTheLocationByNetworkProvider",gameObject.name,"currentLocationReceived");
					}
			}
		}
		
		public void currentLocationReceived(string data){
			if(data != null && data != "None" && data != string.Empty){
				
				// The reply is colon-separated in this order: latitude, longitude, city, state,
				// country, postal code. For example, "12.5:77.1:None" sets both coordinates and
				// leaves city and the rest unchanged.
				string [] spllitedStr = data.Split(':');
				if(spllitedStr != null && spllitedStr.Length > 0){
					if(spllitedStr.Length > 0 && spllitedStr[0] != "None") {
						UserLocationLatitude =float.Parse(spllitedStr[0]);
					}
					
					if(spllitedStr.Length > 1 && spllitedStr[1] != "None"){
						UserLocationLongitude = float.Parse(spllitedStr[1]);
					}
					
					if(spllitedStr.Length > 2 && spllitedStr[2] != "None"){
						userCity = spllitedStr[2];
					}
					
					if(spllitedStr.Length > 3 && spllitedStr[3] != "None"){
						userState = spllitedStr[3];
					}
					
					if(spllitedStr.Length > 4 && spllitedStr[4] != "None"){
						userCountry = spllitedStr[4];
					}
					
					if(spllitedStr.Length > 5 && spllitedStr[5] != "None"){
						userPostalCode = spllitedStr[5];
					}
				}
				
			}
			
			// Set even when the reply was empty or "None", so getLocation will not request again.
			CONTROLLER.requestedForLocation = true;
			
			if(!string.IsNullOrEmpty(CONTROLLER.deviceRegistrationID)){
				StartCoroutine(registerUserDevice());
			}
		}
		
		
		IEnumerator registerUserDevice(){
			
			CONTROLLER.OsApiLevel  = getAPIversion();
			// The body is built by string concatenation and sends build_version 22, the same
			// number saveToPlayerPrefs stores on success.
			string PostData = "{\"action\":\"registerendpoint\",\"build_version\":\"" + 22 + "\",\"createdOn\":\""+CONTROLLER.CURRENT_TIME_IN_SERVER+"\",\"fcm_regid\":\""+CONTROLLER.deviceRegistrationID+"\",\"device_id\":\""+CONTROLLER.DeviceID+"\",\"platform\":\""+CONTROLLER.TargetPlatform+"\",\"os\":\""+CONTROLLER.OsApiLevel+"\",\"cityName\":\""+userCity+"\",\"stateName\":\""+userState+"\",\"countryName\":\""+userCountry+"\",\"userPostalCode\":\""+userPostalCode+"\",\"UserLocationLatitude\":\""+UserLocationLatitude+"\",\"UserLocationLongitude\":\""+UserLocationLongitude+"\",\"PlayerCredits\":\""+ProgressManager.instance.data.playerCredits+"\",\"PlayerCash\":\""+ProgressManager.instance.data.playerCash+"\"}";
			
			Dictionary<string,string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			
			byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());
			WWW download = new WWW("https://api.game-backend.example/dev/registerendpoint", pData, headers);
			yield return download;
			if (!string.IsNullOrEmpty (download.error)) {
				
			} else {
				// Only a response without an error is parsed, and it is handed on to
				// saveToPlayerPrefs.
				JsonData jD = JsonMapper.ToObject (download.text);
				saveToPlayerPrefs (jD);
			}
			
		}
		private static void saveToPlayerPrefs(JsonData json){
			// Stores 22 under "cv" only when registerendpoint.status reads "1"; any other status
			// leaves the key untouched.
			if(""+json["registerendpoint"]["status"]  == "1"){
				PlayerPrefs.SetInt("cv",22);
			}
		}
		
		
	}
