/*
 * Fills one opponent row in a challenge list and turns a tap on it into the current revenge
 * opponent. setParameters writes the name, league text, XP and a combined league-and-ID label, and
 * OnEnable then loads the profile picture. OnClick parses those labels back to build GameManager's
 * opponent and set the difficulty.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeItem : MonoBehaviour {

    public string url;
    public Image OPPplayerProfile;
    public Text OPPplayerName;
    public Text OPPplayerLeaguePosition;
    public Text OPPplayerXp;
    public Text OPPPlayerID;
    public Button inviteButton;
    bool canPay;

    public void setParameters(string profileUrl, string pName, int leaguePosition, string xp, string playerID, bool inviteFlag, string inviteToken) {
        url = profileUrl;
        OPPplayerName.text = pName.ToUpper();
        if (OPPplayerLeaguePosition != null) {
            OPPplayerLeaguePosition.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[leaguePosition]);
            OPPplayerXp.text = xp;
            // Adding an int to a string concatenates them, e.g. league 3 and ID "abc" give "3abc".
            // OnClick splits this label after one leading character, so the league must be a
            // single digit.
            OPPPlayerID.text = leaguePosition + playerID;
        }
        if (inviteFlag) {
            inviteButton.onClick.AddListener(() => {
                FacebookManager.instance.Invite(inviteToken);
            });
        }


    }


    void OnEnable() {
        if (OPPplayerLeaguePosition != null) {
            gameObject.GetComponent<Image>().enabled = false;
        }
        StartCoroutine(getProfilePicture());
    }

    /// <summary>
    /// Strings longer than two characters are downloaded as URLs, while shorter non-empty ones name
    /// a sprite under Resources/ProfilePictures. Null or empty uses the default picture, and a
    /// failed download leaves the current sprite unchanged.
    /// </summary>
    public IEnumerator getProfilePicture() {
        if (url != null && url != string.Empty) {
            if (url.Length > 2) {
                Texture2D ProfilePic2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                WWW www = new WWW(url);
                yield return www;

                if (www.isDone) {
                    if (www.error == null || www.error == string.Empty) {
                        www.LoadImageIntoTexture(ProfilePic2D);
                        OPPplayerProfile.sprite = Sprite.Create(ProfilePic2D, new Rect(0.0f, 0.0f, ProfilePic2D.width, ProfilePic2D.height), new Vector2());
                    }
                }
            }
            else {
                OPPplayerProfile.sprite = Resources.Load<Sprite>("ProfilePictures/" + url);
            }
        }
        else {
            OPPplayerProfile.sprite = GameManager.Packinstance.DefaultProfilePic;
        }



    }


    public void OnClick() {

        GameManager.instance.CurrentRevOpponent = new ProgressManager.Opponents();
        GameManager.instance.CurrentRevOpponent.playerID = OPPPlayerID.text.Substring(1);
        GameManager.instance.CurrentRevOpponent.name = OPPplayerName.text;
        GameManager.instance.CurrentRevOpponent.picurl = url;

        // Drops the last three characters of the XP label, so int.Parse succeeds only if the label
        // is a number followed by exactly three more characters.
        string result = OPPplayerXp.text.Substring(0, OPPplayerXp.text.Length - 3);
        GameManager.instance.CurrentRevOpponent.PlayerXP = int.Parse(result);
        int league = int.Parse(OPPPlayerID.text.Substring(0, 1));
        GameManager.instance.CurrentRevOpponent.PlayerLeague = league;

        // Difficulty is the rounded-up average of both leagues, e.g. opponent 3 and player 4 give
        // ceil(3.5) = 4, which becomes both Champion and hardMode.
        int innings = Mathf.CeilToInt((GameManager.instance.CurrentRevOpponent.PlayerLeague + ProgressManager.instance.data.playerCurrentLeagueIndex) / 2f);
        GameManager.instance.CurrentRevOpponent.ChallengeType = 1;
        GameManager.instance.CurrentRevOpponent.Champion = innings;
        GameManager.instance.hardMode = (GameManager.HardMode)innings;
        GameManager.instance.OpponentName = GameManager.instance.CurrentRevOpponent.name;

        GameManager.RevengeInstance.highLightSelected(gameObject.GetComponent<Image>());

    }

}
