/*
 * Sends form posts to a PHP endpoint whose address is read from a text resource. Start stores this
 * component in a static reference so other code can reach it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PHPManager : MonoBehaviour {

    public static PHPManager instance;

    public bool isOnlinePhpServer = true;

    /// <summary>
    /// Reads the address from the PHPServerUrl TextAsset under a Resources folder and trims
    /// surrounding whitespace. isOnlinePhpServer is cleared just before the check, so the
    /// empty-string branch is not taken.
    /// </summary>
    private string PHPUri
    {
        get
        {
            isOnlinePhpServer = false;
            if (isOnlinePhpServer == true)
            {
                return string.Empty;
            }
            return Resources.Load<TextAsset>("PHPServerUrl").text.Trim();
        }
    }

    // Use this for initialization
    void Start () 
    {
        instance = this;
	}


    #region SendEmail
    /// <summary>
    /// This is a coroutine and must be run through StartCoroutine. It posts the action, player id
    /// and email id fields, then yields until the WWW request completes. The response is not read.
    /// </summary>
    IEnumerator SendEmailFromServer(string playerID, string emailID)
    {
        WWWForm form = new WWWForm();
        
       	form.AddField("action", "sendEmail");
       	
       	form.AddField("playerid", playerID);
       	form.AddField("emailid", emailID);

        WWW download = new WWW(PHPUri, form);
        yield return download;
    }
    #endregion
}
