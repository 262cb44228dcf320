/*
 * Fills a menu info banner each time it is enabled, choosing its content from the player's current
 * league. OnEnable hides both panels and clears the text, builds a list of option codes, picks one
 * at random and shows the matching content. With a league index other than 4 it shows the
 * promotion panel: both leagues' names and logos, a win count and a progress bar with a shine
 * marker. At index 4 it shows the legendary-league object instead. Awake must run before OnEnable,
 * because the shine marker is placed using the bar width that Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class Default_Game_Info_Banner_Script : MonoBehaviour
{

    #region public_vars

    public GameObject leaguePromotionInfoObj;
    public GameObject legendaryLeagueObj;

    public Text currentLeagueTitle;
    public Text nextLeagueTitle;
    public Text leagueMatchesInfo;

    public Image currentLeagueLogo;
    public Image nextLeagueLogo;

    public Image leagueProgressBar;
    public RectTransform shineRect;

    public Text bannerText;

    #endregion

    #region private_vars

    /// <summary>
    /// Width of the bar's track, cached once in Awake and used to turn fillAmount into a local x
    /// offset for shineRect.
    /// </summary>
    private float leagueProgressBarWidth;

    #endregion

    #region monobehaviour_methods

    private void Awake()
    {
        // Reads the third child of the progress bar's parent, and dividing by 1f leaves the value
        // unchanged. If that hierarchy changes, this child index must change with it.
        leagueProgressBarWidth = this.leagueProgressBar.transform.parent.GetChild(2).GetComponent<RectTransform>().sizeDelta.x/1f;
    }

    private void OnEnable()
    {
        // Both panels start hidden so that only the one chosen below is visible, even when the
        // banner is enabled again.
        leaguePromotionInfoObj.SetActive(false);
        legendaryLeagueObj.SetActive(false);

        bannerText.text = string.Empty;
        List<int> options = new List<int>();

        if(ProgressManager.instance.data.playerCurrentLeagueIndex != 4)
        {
            options.Add(0); // For League Promotion Rule Info
        }
        else
        {
            options.Add(8); // For Information For Legendary League
        }

        if (options.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so this picks an index from 0 to
            // Count - 1. With the single option added above, that is always index 0.
            int state = options[UnityEngine.Random.Range(0, options.Count)];

            if(state == 0)
            {
                int playerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
                leaguePromotionInfoObj.SetActive(true);
                // Uses the index and index + 1, so hardmodeTexts and leagueLogos need an entry
                // past the current league. Index 4 is sent to the legendary panel instead.
                currentLeagueTitle.text = Utilities.ToTitleCase(LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[playerCurrentLeagueIndex]));
                nextLeagueTitle.text = Utilities.ToTitleCase(LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[playerCurrentLeagueIndex + 1]));
                currentLeagueLogo.sprite = GameManager.instance.leagueLogos[playerCurrentLeagueIndex];
                currentLeagueLogo.SetNativeSize();
                nextLeagueLogo.sprite = GameManager.instance.leagueLogos[playerCurrentLeagueIndex + 1];
                nextLeagueLogo.SetNativeSize();
                leagueMatchesInfo.text = "(" + ProgressManager.instance.data.matchesWonInCurrentLeague + "/" + CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[playerCurrentLeagueIndex] + ") " + LocalizationData.instance.getText(113) + " " + LocalizationData.instance.getText(115);

                // Multiplying by 1f forces float division. With plain ints, 2 wins out of 5 would
                // give 0 rather than 0.4.
                leagueProgressBar.fillAmount =  (ProgressManager.instance.data.matchesWonInCurrentLeague * 1f) / (CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[playerCurrentLeagueIndex] * 1f);
                // An empty bar is replaced by a small fixed fill, so part of the bar stays
                // visible.
                if(leagueProgressBar.fillAmount == 0)
                {
                    leagueProgressBar.fillAmount = 0.087f;
                }

                Vector3 pos = shineRect.localPosition;
                // Maps fill to an offset from -width/2 to +width/2. With width 300 and fill 0.4, x
                // = 120 - 150 = -30, and fill 1 gives +150.
                pos.x = (leagueProgressBar.fillAmount * leagueProgressBarWidth) - leagueProgressBarWidth/2;

                shineRect.localPosition = pos;
            }
            else if(state == 1)
            {
                bannerText.text = "Play " + 2 + " matches to unlock WORLD WONDER TOUR!";
            }
            else if (state == 2)
            {
                bannerText.text = "Play " + 5 + " matches to unlock BLITZ TOURNAMENT!";
            }
            else if (state == 3)
            {
                bannerText.text = "Play " + 3 + " matches to unlock KNOCKOUT TOURNAMENT!";
            }
            else if (state == 4)
            {
                bannerText.text = "Play " + 4 + " matches to unlock CHAMPIONSHIP TOURNAMENT!";
            }
            else if (state == 5)
            {
                bannerText.text = "Play " + 1 + " matches to unlock MUTATORS ARCADE!";
            }
            else if(state == 6)
            {
                bannerText.text = "Play " + 1 + " matches to unlock TOWERS ARCADE!";
            }
            else if(state == 7)
            {
                bannerText.text = "Play " + 1 + " matches to unlock RINGS ARCADE!";
            }
            else if(state == 8)
            {
                legendaryLeagueObj.SetActive(true);
            }
            else if(state == 9)
            {
                bannerText.text = "Play with internet to get online bonus!";
            }

            // Turns off the parent's Image while the banner shows content.
            this.transform.parent.GetComponent<Image>().enabled = false;
        }
        else
        {
            this.gameObject.SetActive(false);
            this.transform.parent.GetComponent<Image>().enabled = true;
        }
    }

    #endregion

    #region public_methods

    public void onClickLeagueDetails()
    {
        // Opens the player profile screen through MainScreen.
        MainScreen.instance.PlayerProfile();
    }

    #endregion

}
