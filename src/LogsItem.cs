/*
 * Drives one row of a player log list. setParameters stores the row's log index both in a private
 * field and as the text of the parameters label, and the button handlers later parse that label
 * back to find the entry. Accepting a challenge or revenge copies the matching PlayerLogList entry
 * into a new opponent record on GameManager and opens the league screen. The reject and friend
 * handlers only make their buttons non-interactable in this code. A row given a category index
 * shows a claim-reward object, whose button passes both indices to the revenge manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogsItem : MonoBehaviour
{
    public Text msg;
    public Text parameters;
    public Button Button1;
    public Button Button2;
    public Button Button3;
    public GameObject claimRewardObj;
    public enum Type
    {
        CHALLENGE,
        REVENGE,
        FRIEND_REQUEST,
        NORMAL_MSG
    }

    /// <summary>
    /// Position of this row's entry, set by setParameters and passed with categoryIndex when
    /// claiming a reward.
    /// </summary>
    private int logIndex;
    /// <summary>
    /// Stays -1 unless setParameters receives a category; only a value above -1 shows the
    /// claim-reward object.
    /// </summary>
    private int categoryIndex;
    public Type type;
    
    public LogsItem()
    {
    }

    public void setMsgParameters(string tempMsg)
    {
        msg.text = tempMsg;
    }

    /// <summary>
    /// FriendStatus true hides Button3. This must run before any click handler, since they call
    /// int.Parse on the label text, and a label that is not an integer throws a FormatException.
    /// </summary>
    public void setParameters(int index,bool FriendStatus,int cIndex=-1)
    {
        if (FriendStatus)
        {
            Button3.gameObject.SetActive(false);
        }
        parameters.text = index.ToString();
        logIndex = index;
        categoryIndex = cIndex;
        if (cIndex>-1)
        {
            claimRewardObj.SetActive(true);
        }
    }

    public void OnClickOfAcceptChallengeButton()
    {
        // The opponent is copied field by field from PlayerLogList[index], where index comes from
        // the label set in setParameters; an index outside the list throws.
        GameManager.instance.CurrentRevOpponent = new ProgressManager.Opponents();
        int index = int.Parse(parameters.text);
        GameManager.instance.CurrentRevOpponent.mType = ProgressManager.instance.data.PlayerLogList[index].mType;
        GameManager.instance.CurrentRevOpponent.playerID = ProgressManager.instance.data.PlayerLogList[index].playerID;
        GameManager.instance.CurrentRevOpponent.name = ProgressManager.instance.data.PlayerLogList[index].name;
        GameManager.instance.CurrentRevOpponent.Champion = ProgressManager.instance.data.PlayerLogList[index].Champion;
        GameManager.instance.CurrentRevOpponent.Sets = ProgressManager.instance.data.PlayerLogList[index].Sets;
        GameManager.instance.CurrentRevOpponent.Points = ProgressManager.instance.data.PlayerLogList[index].Points;
        // A challenge uses ChallengeType 2; the revenge handler below copies the same fields and
        // differs only by using 3.
        GameManager.instance.CurrentRevOpponent.ChallengeType = 2;
        // The Champion value is cast straight to the HardMode enum, so its numeric values must
        // line up with that enum's.
        GameManager.instance.hardMode = (GameManager.HardMode)GameManager.instance.CurrentRevOpponent.Champion;
        GameManager.instance.OpponentName = GameManager.instance.CurrentRevOpponent.name;
        // The league screen opens only after GameManager holds the opponent, name and difficulty.
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
    
    }
    public void OnClickOfRejectChallengeButton()
    {
        int index=int.Parse(parameters.text);
        // Disabling both answer buttons leaves the row unable to be answered again; nothing else
        // changes here.
        Button1.GetComponent<Button>().interactable = false;
        Button2.GetComponent<Button>().interactable = false;
    }

    public void OnClickOfAcceptRevengeButton()
    {
        GameManager.instance.CurrentRevOpponent = new ProgressManager.Opponents();
        int index = int.Parse(parameters.text);
        GameManager.instance.CurrentRevOpponent.mType = ProgressManager.instance.data.PlayerLogList[index].mType;
        GameManager.instance.CurrentRevOpponent.playerID = ProgressManager.instance.data.PlayerLogList[index].playerID;
        GameManager.instance.CurrentRevOpponent.name = ProgressManager.instance.data.PlayerLogList[index].name;
        GameManager.instance.CurrentRevOpponent.Champion = ProgressManager.instance.data.PlayerLogList[index].Champion;
        GameManager.instance.CurrentRevOpponent.Sets = ProgressManager.instance.data.PlayerLogList[index].Sets;
        GameManager.instance.CurrentRevOpponent.Points = ProgressManager.instance.data.PlayerLogList[index].Points;
        GameManager.instance.CurrentRevOpponent.ChallengeType = 3;
        GameManager.instance.hardMode = (GameManager.HardMode)GameManager.instance.CurrentRevOpponent.Champion;
        GameManager.instance.OpponentName = GameManager.instance.CurrentRevOpponent.name;
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
    
    }

    public void OnClickOfRejectRevengeButton()
    {
        int index = int.Parse(parameters.text);
        Button1.GetComponent<Button>().interactable = false;
        Button2.GetComponent<Button>().interactable = false;
    }

    public void OnClickOfAddAsFriendButton()
    {
        int index = int.Parse(parameters.text);
        // Only Button3 is affected, the same button setParameters hides when FriendStatus is true.
        Button3.GetComponent<Button>().interactable = false;
    }

    public void OnClickOfAcceptFriendButton()
    {
        int index = int.Parse(parameters.text);
        Button1.GetComponent<Button>().interactable = false;
        Button2.GetComponent<Button>().interactable = false;
    }
    public void OnClickOfIgnoreRequestFriendButton()
    {
        int index = int.Parse(parameters.text);
        Button1.GetComponent<Button>().interactable = false;
        Button2.GetComponent<Button>().interactable = false;
    }
    public void OnClickOfDeletedButton()
    {
        
    }


    public void claimRewardButton()
    {
        // Passes the category and log index stored by setParameters; categoryIndex is still -1 if
        // none was given.
        GameManager.RevengeInstance.checkAndAwardCoins(categoryIndex, logIndex);
    }
}
