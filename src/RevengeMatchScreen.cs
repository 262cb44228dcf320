/*
 * Drives a Unity screen where the player picks an opponent for a revenge match and reads an
 * activity log, with every row built from lists in ProgressManager.instance.data. OnEnable hides
 * the content, shows the loading screen and asks DynamoDBInitializerScript.getRevengeMatchData to
 * fetch data for this screen. The tab, search and Facebook handlers then fill
 * verticalLayoutPlayersList, and getTheLogsList fills verticalLayoutLogsList. Most rebuilds first
 * destroy the rows held in listPlayers or listLogs. A player must be picked through
 * highLightSelected, which sets isSelectedPlayer, before nextBtn moves on to the league screen.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Linq;
using Firebase.Analytics;

/// <summary>
/// A Screens subclass that overrides BackButton and, from Awake to OnDestroy, is reachable from
/// other classes through GameManager.RevengeInstance.
/// </summary>
public class RevengeMatchScreen : Screens
{
    public GameObject screenHolder;
    public GroupSelection groupSelection;
    public GameObject prefabPlayersItem;
    public GameObject fbInviteFrndPrefab;
    public ScrollRect scrollViewPlayersList;
    public VerticalLayoutGroup verticalLayoutPlayersList;
    public GameObject[] prefabLogsItem;
    public ScrollRect scrollViewLogsList;
    public VerticalLayoutGroup verticalLayoutLogsList;
    /// <summary>
    /// Row objects under verticalLayoutPlayersList. It is created on first use, and
    /// getTheRandomPlayersList, getSearchResultList, displayFBFriendsWithApp and
    /// displayFBInvitableFriendsWithApp destroy its rows before building new ones.
    /// FacebookButtonNext and displayFBInvitableFrnds add to it without clearing it first.
    /// </summary>
    List<GameObject> listPlayers;
    /// <summary>
    /// Row objects under verticalLayoutLogsList. Only getTheLogsList fills or clears it.
    /// </summary>
    List<GameObject> listLogs;
    public GameObject inviteBtnsTab;
    public GameObject SearchTabs;
    public InputField SearchPlayer;

    public Text NoLogsText;
    public Text NoFriendsText;
    public Text NoUserText;
    /// <summary>
    /// Set to -1 in Awake, to 0 by UsernameButtonNext and to 1 by EmailButtonNext.
    /// </summary>
    int type;
    /// <summary>
    /// True only after highLightSelected runs. OnTabSelection sets it back to false for indices 0
    /// to 2, so after a tab change nextBtn shows the warning until a row is picked again.
    /// </summary>
    bool isSelectedPlayer;
    /// <summary>
    /// The tab sound plays only while this is true. OnTabSelection sets it back to true at the end
    /// of every call, so a false value silences just the next call.
    /// </summary>
    bool isTabClicked = true;
    void Awake()
    {
        GameManager.RevengeInstance = this;
        // -1 means neither the username search nor the email search has been chosen yet.
        type = -1;
    }

    void OnDestroy()
    {
        // Clears the static reference so it does not keep pointing at a destroyed screen.
        GameManager.RevengeInstance = null;
    }

    void OnDisable()
    {
        // Removes the handler that FacebookButtonNext adds while it waits for Facebook friends, so
        // a fetch that finishes later does not add rows to a disabled screen.
        FacebookManager.afterFetchingFBFriends -= displayFBInvitableFrnds;
    }

    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        // Undoes what OnEnable set up: the loading screen goes off and the content comes back, so
        // the screen is in its normal state the next time it is shown. Then the banner is hidden
        // and the main screen is displayed.
        GameManager.Screeninstance.loadingScreen.SetActive(false);
        screenHolder.SetActive(true);
        AdIntegrate.instance.hideTheBannerAd();
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
    }

    /// <summary>
    /// The screen content stays hidden and the loading screen stays up until the server's data has
    /// come (DynamoDBInitializerScript.getRevengeMatchData turns them back). BackButton does this when leaving the screen.
    /// </summary>
    void OnEnable()
    {
        SearchTabs.SetActive(false);
        inviteBtnsTab.SetActive(false);
        screenHolder.SetActive(false);
        GameManager.Screeninstance.loadingScreen.SetActive(true);
        // Applies the saved location and table indices from the user's selection before the fetch
        // starts.
        GameManager.Locationinstance.UserSelection(ProgressManager.instance.data.userSelection.LctnIndx);
        GameManager.Tableinstance.OnUserSelection(ProgressManager.instance.data.userSelection.TblIndx);
        AdIntegrate.instance.showTheBannerAd();
        // Passes this screen to the loader, which is the call that later shows the content again
        // and takes down the loading screen.
        DynamoDBInitializerScript.instance.getRevengeMatchData(this);
    }

    public void OnTabSelection(int index)
    {
        // Index 0 shows random opponents, 1 shows friends and 2 opens the invite panel. Any other
        // index changes no list but still reaches the sound check below.
        switch (index)
        {
            case 0:
                inviteBtnsTab.SetActive(false);
                SearchTabs.SetActive(false);
                isSelectedPlayer = false;
                //Random players
                getTheRandomPlayersList();
                break;
            case 1:
                inviteBtnsTab.SetActive(false);
                SearchTabs.SetActive(false);
                isSelectedPlayer = false;
                //friends
                displayFBFriendsWithApp();
                break;
            // Unlike cases 0 and 1, this case does not hide the panels here;
            // displayFBInvitableFriendsWithApp shows the invite buttons itself.
            case 2:
                isSelectedPlayer = false;
                displayFBInvitableFriendsWithApp();
                break;
        }
        if (isTabClicked)
        {
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        }
        isTabClicked = true;
    }

    /// <summary>
    /// Rebuilds the player list from RandomOpponents. Each entry becomes one active row named after
    /// the opponent. For example, an entry with PlayerXP 1200 gets the XP text "1200 XP".
    /// NoFriendsText and NoUserText are hidden, and this list never shows an empty-state text.
    /// </summary>
    void getTheRandomPlayersList()
    {
        NoFriendsText.gameObject.SetActive(false);
        NoUserText.gameObject.SetActive(false);
        if (listPlayers == null)
            listPlayers = new List<GameObject>();
        else
        {
            // Takes index 0 off the list until it is empty. Destroy only takes effect at the end
            // of the frame, but the list is emptied at once, so the new rows never mix with the
            // old ones.
            while (listPlayers.Count > 0)
            {
                Destroy(listPlayers[0]);
                listPlayers.RemoveAt(0);
            }
        }
        for (byte j = 0; j < ProgressManager.instance.data.RandomOpponents.Count; j++)
        {
            GameObject goPlayersItem = Instantiate(prefabPlayersItem);
            goPlayersItem.name = ProgressManager.instance.data.RandomOpponents[j].name;
            ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
            string _picture = ProgressManager.instance.data.RandomOpponents[j].picurl;
            int power = ProgressManager.instance.data.RandomOpponents[j].PlayerLeague;
            // The arguments are the picture URL, the name, the league, the XP text and the id as
            // text. false and string.Empty mark this as a normal player row; the invite rows in
            // FacebookButtonNext pass true and a Facebook id instead.
            itemDetails.setParameters(_picture, goPlayersItem.name, power, ProgressManager.instance.data.RandomOpponents[j].PlayerXP + (" XP").ToString(), ProgressManager.instance.data.RandomOpponents[j].playerID.ToString(), false, string.Empty);
            goPlayersItem.SetActive(true);
            // worldPositionStays is false, so the row keeps its prefab layout values and the
            // vertical layout group places it.
            goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
            listPlayers.Add(goPlayersItem);
        }
    }

    /// <summary>
    /// Same rebuild as getTheRandomPlayersList, but it reads SearchResult. It also hides the invite
    /// panel and shows NoUserText when the search returned no entries.
    /// </summary>
    void getSearchResultList()
    {
        NoFriendsText.gameObject.SetActive(false);
        NoUserText.gameObject.SetActive(false);
        inviteBtnsTab.SetActive(false);
        if (listPlayers == null)
            listPlayers = new List<GameObject>();
        else
        {
            while (listPlayers.Count > 0)
            {
                Destroy(listPlayers[0]);
                listPlayers.RemoveAt(0);
            }
        }

        if (ProgressManager.instance.data.SearchResult.Count == 0)
        {
            NoUserText.gameObject.SetActive(true);
        }
        else
        {
            NoUserText.gameObject.SetActive(false);
        }
        for (byte j = 0; j < ProgressManager.instance.data.SearchResult.Count; j++)
        {
            GameObject goPlayersItem = Instantiate(prefabPlayersItem);
            goPlayersItem.name = ProgressManager.instance.data.SearchResult[j].name;
            ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
            string _picture = ProgressManager.instance.data.SearchResult[j].picurl;
            int power = ProgressManager.instance.data.SearchResult[j].PlayerLeague;
            itemDetails.setParameters(_picture, goPlayersItem.name, power, ProgressManager.instance.data.SearchResult[j].PlayerXP + (" XP").ToString(), ProgressManager.instance.data.SearchResult[j].playerID.ToString(), false, string.Empty);
            goPlayersItem.SetActive(true);
            goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
            listPlayers.Add(goPlayersItem);
        }
    }

    /// <summary>
    /// Rebuilds the friends list in two passes. FBFriendsList rows are added only when the
    /// PlayerPrefs key "LoginType" is 1. FriendsList rows are always added after them, so Facebook
    /// friends appear first.
    /// </summary>
    void displayFBFriendsWithApp()
    {
        NoFriendsText.gameObject.SetActive(false);
        NoUserText.gameObject.SetActive(false);
        if (listPlayers == null)
            listPlayers = new List<GameObject>();
        else
        {
            while (listPlayers.Count > 0)
            {
                Destroy(listPlayers[0]);
                listPlayers.RemoveAt(0);
            }
        }
        //fb
        if (PlayerPrefs.GetInt("LoginType") == 1)
        {
            for (byte j = 0; j < ProgressManager.instance.data.FBFriendsList.Count; j++)
            {
                GameObject goPlayersItem = Instantiate(prefabPlayersItem);
                ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
                itemDetails.setParameters(ProgressManager.instance.data.FBFriendsList[j].picurl, ProgressManager.instance.data.FBFriendsList[j].name, ProgressManager.instance.data.FBFriendsList[j].PlayerLeague, ProgressManager.instance.data.FBFriendsList[j].PlayerXP + " XP", ProgressManager.instance.data.FBFriendsList[j].playerID, false, string.Empty);
                goPlayersItem.SetActive(true);
                goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
                listPlayers.Add(goPlayersItem);
            }
        }
        //username-email
        {
            // This check counts FBFriendsList even when the PlayerPrefs login type skipped those
            // rows above.
            if (ProgressManager.instance.data.FBFriendsList.Count == 0 && ProgressManager.instance.data.FriendsList.Count == 0)
            {
                NoFriendsText.gameObject.SetActive(true);
            }
            else
            {
                NoFriendsText.gameObject.SetActive(false);
            }
            for (byte j = 0; j < ProgressManager.instance.data.FriendsList.Count; j++)
            {
                GameObject goPlayersItem = Instantiate(prefabPlayersItem);
                ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
                itemDetails.setParameters(ProgressManager.instance.data.FriendsList[j].picurl, ProgressManager.instance.data.FriendsList[j].name, ProgressManager.instance.data.FriendsList[j].PlayerLeague, ProgressManager.instance.data.FriendsList[j].PlayerXP + " XP", ProgressManager.instance.data.FriendsList[j].playerID, false, string.Empty);
                goPlayersItem.SetActive(true);
                goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
                listPlayers.Add(goPlayersItem);
            }
        }
    }

    /// <summary>
    /// Only clears the player rows and opens the invite-button panel. The invitable friends are
    /// added later, by FacebookButtonNext or by displayFBInvitableFrnds.
    /// </summary>
    void displayFBInvitableFriendsWithApp()
    {
        NoFriendsText.gameObject.SetActive(false);
        NoUserText.gameObject.SetActive(false);
        if (listPlayers == null)
            listPlayers = new List<GameObject>();
        else
        {
            while (listPlayers.Count > 0)
            {
                Destroy(listPlayers[0]);
                listPlayers.RemoveAt(0);
            }
        }
        inviteBtnsTab.SetActive(true);
        SearchTabs.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the log list from PlayerLogList. It loops from the last index down to 0, so the
    /// last stored entry is the top row. For example, with three entries the rows are added as
    /// Logs_2, Logs_1 and Logs_0.
    /// </summary>
    public void getTheLogsList()
    {
        if (listLogs == null)
            listLogs = new List<GameObject>();
        else
        {
            while (listLogs.Count > 0)
            {
                Destroy(listLogs[0]);
                listLogs.RemoveAt(0);
            }
        }

        if (ProgressManager.instance.data.PlayerLogList.Count == 0)
        {
            NoLogsText.gameObject.SetActive(true);
        }
        else
        {
            NoLogsText.gameObject.SetActive(false);
        }
        // The index j passed to setParameters is the entry's position in PlayerLogList, not its
        // row position. The row name "Logs_" + j uses the same index.
        for (int j = ProgressManager.instance.data.PlayerLogList.Count - 1; j >= 0; j--)
        {
            // mType runs from 1, so mType 1 picks prefabLogsItem[0]. The same value pos also
            // chooses the switch case, and prefabLogsItem needs an element at index mType - 1.
            int pos = ProgressManager.instance.data.PlayerLogList[j].mType - 1;
            GameObject goLogItem = Instantiate(prefabLogsItem[pos]);
            goLogItem.name = "Logs_" + j;
            LogsItem logsDetails = goLogItem.GetComponent<LogsItem>();
            switch (pos)
            {
                // An incoming challenge. The second argument is true only when FriendStatus is 1;
                // the revenge case below uses the same rule.
                case 0:
                    logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has sent a Challenge match");
                    if (ProgressManager.instance.data.PlayerLogList[j].FriendStatus == 1)
                    {
                        logsDetails.setParameters(j, true, -1);
                    }
                    else
                    {
                        logsDetails.setParameters(j, false, -1);
                    }
                    break;
                case 1:
                    logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has sent a Revenge match");
                    if (ProgressManager.instance.data.PlayerLogList[j].FriendStatus == 1)
                    {
                        logsDetails.setParameters(j, true, -1);
                    }
                    else
                    {
                        logsDetails.setParameters(j, false, -1);
                    }
                    break;
                // An incoming friend request. It always gets false and -1.
                case 2:
                    logsDetails.setParameters(j, false, -1);
                    logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has sent a Friend Request");
                    break;
                // A history entry. Category picks the event. status 1 gives the "You've ..."
                // wording and status 2 gives the wording where the other player did it. A Category
                // or status with no branch here still gets a row, but neither setter is called for
                // it.
                case 3:
                    if (ProgressManager.instance.data.PlayerLogList[j].Category == 1)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've accepted the Challenge match from " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has accepted your Challenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 2)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've rejected a Challenge match from " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has rejected your Challenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 3)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've accepted a Revenge match from " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has accepted your Revenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 4)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've rejected a Revenge match from " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has rejected your Revenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 5)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've sent a friend request to " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has sent you a friend request.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 6)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've accepted a friend request from " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has accepted your friend request.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 7)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've rejected a friend request from " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has rejected your friend request.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 8)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've sent a Challenge Match to " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has sent a Challenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 9)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've won a Challenge match against " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            // A third argument equal to the category (9, 10, 13 or 14) is passed
                            // only when Rewarded is 1; every other entry gets -1. These are the
                            // same four numbers that checkAndAwardCoins handles.
                            if (ProgressManager.instance.data.PlayerLogList[j].Rewarded == 1)
                            {
                                logsDetails.setParameters(j, false, 9);
                            }
                            else
                            {
                                logsDetails.setParameters(j, false, -1);
                            }
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has won the Challenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 10)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You have lost a Challenge match against " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else if (ProgressManager.instance.data.PlayerLogList[j].status == 2)
                        {
                            if (ProgressManager.instance.data.PlayerLogList[j].Rewarded == 1)
                            {
                                logsDetails.setParameters(j, false, 10);
                            }
                            else
                            {
                                logsDetails.setParameters(j, false, -1);
                            }
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has lost the Challenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 12)
                    {
                        logsDetails.setParameters(j, false, -1);
                        logsDetails.setMsgParameters("You've send a Revenge match to " + ProgressManager.instance.data.PlayerLogList[j].name);

                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 13)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've won a Revenge match with " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else
                        {
                            if (ProgressManager.instance.data.PlayerLogList[j].Rewarded == 1)
                            {
                                logsDetails.setParameters(j, false, 13);
                            }
                            else
                            {
                                logsDetails.setParameters(j, false, -1);
                            }
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has won the Revenge match.");
                        }
                    }
                    else if (ProgressManager.instance.data.PlayerLogList[j].Category == 14)
                    {
                        if (ProgressManager.instance.data.PlayerLogList[j].status == 1)
                        {
                            logsDetails.setParameters(j, false, -1);
                            logsDetails.setMsgParameters("You've lost a Revenge match against " + ProgressManager.instance.data.PlayerLogList[j].name);
                        }
                        else
                        {
                            if (ProgressManager.instance.data.PlayerLogList[j].Rewarded == 1)
                            {
                                logsDetails.setParameters(j, false, 14);
                            }
                            else
                            {
                                logsDetails.setParameters(j, false, -1);
                            }
                            logsDetails.setMsgParameters(ProgressManager.instance.data.PlayerLogList[j].name + " has lost the Revenge match.");
                        }
                    }
                    break;
            }
            goLogItem.SetActive(true);
            goLogItem.transform.SetParent(verticalLayoutLogsList.transform, false);
            listLogs.Add(goLogItem);
        }
    }

    /// <summary>
    /// Builds a popup for a match reward. All four handled categories (9, 10, 13 and 14) set the
    /// amount to 100. The amount is assigned to ProgressManager.instance.playerMoney, and then
    /// CoinXpAchievementPopUp is shown with the same data. packId 1 and fromDailyRewards true are
    /// set for every category. index is not read.
    /// </summary>
    public void checkAndAwardCoins(int category, int index)
    {
        PopupManager.popupData pData = new PopupManager.popupData();
        pData.isData = true;
        pData.packId = 1;
        pData.fromDailyRewards = true;
        if (category == 9)//challenge win
        {
            pData.data = 100;
        }
        else if (category == 10)//challenge lose
        {
            pData.data = 100;
        }
        else if (category == 13)//revenge win
        {
            pData.data = 100;
        }
        else if (category == 14)//revenge lose
        {
            pData.data = 100;
        }
        ProgressManager.instance.playerMoney = pData.data;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, pData);
    }

    /// <summary>
    /// Picks the store tab before opening the store screen: 3 for coins and 5 for cash.
    /// </summary>
    public void coinsRCash(bool isCoins)
    {
        if (isCoins)
        {
            GameManager.instance.storeTab = 3;//coins tab
        }
        else
        {
            GameManager.instance.storeTab = 5;//cash tab
        }
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
    }

    /// <summary>
    /// Fills the player list with invitable Facebook friends. Each row gets league 1, a fixed XP
    /// text, a fixed id text, the invite flag true and the friend's Facebook id. When
    /// ProgressManager's LoginType is 1, the rows are built straight from fbInvitableFriendsList.
    /// Otherwise, an empty list starts a Facebook login through FBLoginButtonNext(true) and
    /// subscribes displayFBInvitableFrnds, so the rows are built once afterFetchingFBFriends fires.
    /// </summary>
    public void FacebookButtonNext()
    {
        if (ProgressManager.instance.data.LoginType == 1)
        {
            inviteBtnsTab.SetActive(false);
            SearchTabs.SetActive(false);
            // This reads ProgressManager's LoginType, while displayFBFriendsWithApp reads the
            // PlayerPrefs key of the same name.
            for (byte j = 0; j < ProgressManager.instance.data.fbInvitableFriendsList.Count; j++)
            {
                GameObject goPlayersItem = Instantiate(fbInviteFrndPrefab);
                ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
                string FBid = ProgressManager.instance.data.fbInvitableFriendsList[j].FBid;
                itemDetails.setParameters(ProgressManager.instance.data.fbInvitableFriendsList[j].picurl,
                    ProgressManager.instance.data.fbInvitableFriendsList[j].name, 1, "99999 XP", "xxxxxxxx", true, FBid);
                goPlayersItem.SetActive(true);
                goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
                listPlayers.Add(goPlayersItem);
            }
        }
        else
        {
            inviteBtnsTab.SetActive(false);
            SearchTabs.SetActive(false);
            if (ProgressManager.instance.data.fbInvitableFriendsList.Count > 0)
            {
                for (byte j = 0; j < ProgressManager.instance.data.fbInvitableFriendsList.Count; j++)
                {
                    GameObject goPlayersItem = Instantiate(fbInviteFrndPrefab);
                    ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
                    string FBid = ProgressManager.instance.data.fbInvitableFriendsList[j].FBid;
                    itemDetails.setParameters(ProgressManager.instance.data.fbInvitableFriendsList[j].picurl,
                        ProgressManager.instance.data.fbInvitableFriendsList[j].name, 1, "99999 xp", "xxxxxxxx", true, FBid);
                    goPlayersItem.SetActive(true);
                    goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
                    listPlayers.Add(goPlayersItem);
                }
            }
            else
            {
                FBScript.instance.FBLoginButtonNext(true);
                // Each call through this branch adds the handler again, and OnDisable removes it.
                FacebookManager.afterFetchingFBFriends += displayFBInvitableFrnds;
            }
        }
    }

    /// <summary>
    /// Handler for FacebookManager.afterFetchingFBFriends. It builds the same invite rows as
    /// FacebookButtonNext and adds them after any rows already in listPlayers.
    /// </summary>
    void displayFBInvitableFrnds()
    {
        for (byte j = 0; j < ProgressManager.instance.data.fbInvitableFriendsList.Count; j++)
        {
            GameObject goPlayersItem = Instantiate(fbInviteFrndPrefab);
            ChallengeItem itemDetails = goPlayersItem.GetComponent<ChallengeItem>();
            string FBid = ProgressManager.instance.data.fbInvitableFriendsList[j].FBid;
            itemDetails.setParameters(ProgressManager.instance.data.fbInvitableFriendsList[j].picurl,
                ProgressManager.instance.data.fbInvitableFriendsList[j].name, 1, "99999 xp", "xxxxxxxx", true, FBid);
            goPlayersItem.SetActive(true);
            goPlayersItem.transform.SetParent(verticalLayoutPlayersList.transform, false);
            listPlayers.Add(goPlayersItem);
        }
    }

    /// <summary>
    /// Switches from the invite buttons to the search panel in username mode. EmailButtonNext does
    /// the same with type 1.
    /// </summary>
    public void UsernameButtonNext()
    {
        SearchTabs.SetActive(true);
        inviteBtnsTab.SetActive(false);
        type = 0;
    }

    public void EmailButtonNext()
    {
        SearchTabs.SetActive(true);
        inviteBtnsTab.SetActive(false);
        type = 1;
    }

    /// <summary>
    /// Goes to the league screen only if a player row has been highlighted since the last tab
    /// change. Otherwise it shows WarningPopUp with the data value 35.
    /// </summary>
    public void nextBtn()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (isSelectedPlayer)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = 35;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }

    /// <summary>
    /// Marks that a player is selected, turns off the Image on every row in listPlayers, then turns
    /// on the one passed in. For example, with five rows, tapping the third turns all five off and
    /// then the third back on. Only one highlight stays on, as long as selectedImage belongs to one
    /// of those rows.
    /// </summary>
    public void highLightSelected(Image selectedImage)
    {
        isSelectedPlayer = true;
        for (int j = 0; j < listPlayers.Count; j++)
        {
            listPlayers[j].GetComponent<Image>().enabled = false;
        }
        selectedImage.enabled = true;
    }

    /// <summary>
    /// Drops the saved revenge match: it clears the pending flag and empties both per-step score
    /// lists.
    /// </summary>
    public void discardRevengeMatch()
    {
        ProgressManager.instance.data.revengeResumeData.isPending = false;
        ProgressManager.instance.data.revengeResumeData.PScoreInEchSt.Clear();
        ProgressManager.instance.data.revengeResumeData.OScoreInEchSt.Clear();
    }
}
