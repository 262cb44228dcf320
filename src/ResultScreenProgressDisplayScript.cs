/*
 * Shows the post-match progress panel: the player's name, league and picture, a league promotion
 * or personal-best line, and the coins, XP and cash earned. The first time it is enabled it plays
 * a DOTween intro, then counts each nonzero coin source and then each XP source, one popup at a
 * time, using the animComplete flag as a handshake between the driver coroutine and each counter.
 * Later enables show the totals with no counting. A separate entry point, runCoinDeductAnim,
 * counts an entry fee off the coin total and then calls ResultScreen.restartNow. All tweens use
 * SetUpdate(true) and all waits use real time, so they run even when the time scale is zero.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class ResultScreenProgressDisplayScript : MonoBehaviour
{
    public Text TotalCoinsTxt;

    public Text TotalCashTxt;

    public GameObject RestartBtn;

    public GameObject FBShareBtn;

    public GameObject NextMatchBtn;

    public GameObject HomeBtnObj;

    public GameObject revengeBtn;

    public RectTransform bottomButtonsBGRect;

    public Text revengeRChallengeText;

    public Text playerName;

    public Text playerLevel;

    public Image playerLeagueLogo;

    public Text coinsText;

    public Text cashText;

    public Text XPtext;

    public RectTransform coinsNCashBG;

    public RectTransform progressDisplayBG;

    public Text leaguePromotionReqText;

    public Image playerImage;

    public CoinShineScript coinShineScript;

    /// <summary>
    /// Coin amounts per reward source. OnEnable sums all eight for the total, and runCoinsXPAnim
    /// counts up each one that is above zero, each with its own label.
    /// </summary>
    public int inGameWonCoins;

    public int normalSetWinCoins;

    public int earnedThroughBoostcardCoins;

    public int onlineBonusCoins;

    public int awardMissingBonusCoins;

    public int tounamentBonusCoins;

    public int revengNChallegeBonusCoins;

    public int ringExtraCoins;

    /// <summary>
    /// XP amounts per source. runCoinsXPAnim counts each one above zero after the coins are done.
    /// </summary>
    public int xpEarnedThroughBoostcard;

    public int xpEarnedInGame;

    public int xpEarnedAfterMatch;

    public int xpEarnedInTournament;

    public int xpEarnedInRevengeNChallenge;

    public Text AnimText;

    public RectTransform coin1;

    public RectTransform coin2;

    public RectTransform coin3;

    public RectTransform coinAnim;

    public RectTransform animTextBGRect;

    public RectTransform xpWipe;

    public RectTransform xpBG;

    public RectTransform coinsBG;

    public RectTransform cashBG;

    public CoinsFlyingAnimation coinsFlyingAnimation;

    public Canvas canvas;

    /// <summary>
    /// Set by OnEnable just before it calls OnDisable, so that call skips stopCoinsDeductAnim.
    /// OnDisable clears it again.
    /// </summary>
    private bool fromOnEnable;

    /// <summary>
    /// Start offset and rotation that coin tweens animate from, using From(), before settling in
    /// their resting layout.
    /// </summary>
    private Vector2 animStartPos = new Vector2(0f, 150f);

    private Vector3 animInitialRotation = Vector3.forward * -149f;

    /// <summary>
    /// Only the first enable plays the counting intro and adds arcade XP. Later enables restore the
    /// end state.
    /// </summary>
    private bool isFirstTime = true;

    /// <summary>
    /// The current intro or popup sequence. It is reassigned as each stage builds a new one, so
    /// OnDisable only kills whichever stage is live.
    /// </summary>
    private Sequence sqnce; 

    /// <summary>
    /// Running totals already shown, so each new source counts on from them rather than from zero.
    /// </summary>
    private int totalCoinsComplete;

    private int totalXPComplete;

    /// <summary>
    /// Set true by the closing tween callback of runAnim or runXPAnim. runCoinsXPAnim waits on it
    /// before starting the next source.
    /// </summary>
    private bool animComplete;

    /// <summary>
    /// Keeps the looping coinsAnim re-arming itself. Clearing it ends the loop after the current
    /// pass.
    /// </summary>
    private bool runCoinsAnim;

    /// <summary>
    /// Flipped on each coinsAnim pass so the flying coin's start rotation alternates direction.
    /// </summary>
    private int rotationFactor = -1;

    private Coroutine animCoroutine;

    private Coroutine animStartCoroutine;

    public Text coinsCounterText;

    private Coroutine coinDeductionAnim=null;

    public GameObject screenBG;

    /// <summary>
    /// Coin icons that fly toward coinsRect during the fee deduction, staggered by index.
    /// </summary>
    public RectTransform[] coinsDeducting;

    public RectTransform coinsRect;

    public void OnEnable()
    {
        fromOnEnable = true;
        // Clears tweens, coroutines and the popup from any earlier showing before the panel is
        // rebuilt.
        OnDisable();
        animTextBGRect.localScale = Vector2.zero;
        animTextBGRect.gameObject.SetActive(false);
        playerName.text = GameManager.Packinstance.getPlayerNameForPrinting();
        // The current league index selects both the localized league name and the logo, so both
        // arrays need an entry for every index.
        playerLevel.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex]);
        playerLeagueLogo.sprite = GameManager.instance.leagueLogos[ProgressManager.instance.data.playerCurrentLeagueIndex];

        string t = string.Empty;
        int Difference = 0;
        // The promotion text compares the league the match was played at with the player's current
        // league. If they differ, a generic message is shown instead of counts.
        if(GameManager.instance.isLeagueMatch())//League match, show league promotion details
        {
            int leagueDifficulty = (int)GameManager.instance.hardMode;
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                leagueDifficulty = ProgressManager.instance.data.worldTourData.worldTourHardMode;
            }
            // Winning is decided by sets. A tie in sets falls through to the loss messages.
            if (ResultScreen.instance.scoreManager.PlayerWonSets > ResultScreen.instance.scoreManager.AIWonSets)
            {//User won, text shows win details
                if (leagueDifficulty != ProgressManager.instance.data.playerCurrentLeagueIndex)
                {
                    // Index 4 is the top league, so there is nothing to promote to and only
                    // encouragement is shown.
                    if (ProgressManager.instance.data.playerCurrentLeagueIndex == 4)//Legeng League
                        leaguePromotionReqText.text = "You're doing good! Keep going.";
                    else
                        leaguePromotionReqText.text = "You're doing good! Win " + LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex]) + " league matches to get promoted!";
                }
                else
                {
                    if (ProgressManager.instance.data.playerCurrentLeagueIndex == 4)
                    {//Legeng League

                        // In the top league the number shown is matches won so far, not matches
                        // remaining. For example, 3 wins gives "You have won 3 matches in Legend
                        // League".
                        Difference = ProgressManager.instance.data.matchesWonInCurrentLeague;
                        if (Difference == 1)
                            t = "You're doing good! You have won # match in Legend League";
                        else if (Difference == 0)
                        {
                            t = "You're doing good! Keep going.";//no value shows to be added
                        }
                        else
                        {
                            t = "You're doing good! You have won # matches in Legend League";
                        }

                    }
                    else
                    {
                        // Remaining wins needed. For example, with a requirement of 5 and 3 wins,
                        // Difference is 2 and the plural text reads "Just 2 more wins for league
                        // promotion."
                        Difference = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] - ProgressManager.instance.data.matchesWonInCurrentLeague;
                        if (Difference == 1)
                            t = "You're doing good! Just # more win for league promotion.";
                        else
                            t = "You're doing good! Just # more wins for league promotion.";
                    }
                    leaguePromotionReqText.text = t.Replace("#", Difference.ToString());
                }
            }
            else
            {//User lost, text shows lost details, ex : x more lose is needed for Demotion, Play more matches
                if (leagueDifficulty != ProgressManager.instance.data.playerCurrentLeagueIndex)
                {
                    leaguePromotionReqText.text = "Hard Luck! Keep going.";
                }
                else
                {

                    // Index 0 has no lower league, so it shows losses so far instead of a demotion
                    // countdown. This also keeps the index - 1 lookups below from running at index
                    // 0.
                    if (ProgressManager.instance.data.playerCurrentLeagueIndex == 0)//Beginner League
                    {
                        Difference = ProgressManager.instance.data.matchesLostInCurrentLeague;
                        if (Difference == 1)
                            t = "Hard Luck! You have lost # match in Beginner League.";
                        else if (Difference == 0)
                        {
                            t = "Hard Luck! Win matches for promotion.";//no value shows to be added
                        }
                        else
                            t = "Hard Luck! You have lost # matches in Beginner League.";
                    }
                    else
                    {
                        // Remaining losses before demotion. For example, with a limit of 4 and 3
                        // losses, Difference is 1 and the singular text names the league one index
                        // lower.
                        Difference = CONTROLLER.MAX_MATCHES_TO_LOSE_FOR_LEAGUE_DEMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] - ProgressManager.instance.data.matchesLostInCurrentLeague;
                        if (Difference == 1)
                            t = "Hard Luck! You'll be demoted to " + Utilities.ToTitleCase(LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex - 1])) + " league if you lose # more match.";
                        else
                            t = "Hard Luck! You'll be demoted to " + Utilities.ToTitleCase(LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex - 1])) + " league if you lose # more matches.";
                    }

                    leaguePromotionReqText.text = t.Replace("#", Difference.ToString());
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)//Revenge mode
        {
            // Game modes not matched in this chain leave leaguePromotionReqText as it was.
            leaguePromotionReqText.text = "Play league matches for\nleague progression.";
        }
        else if(GameManager.instance.gameMode == GameManager.GameMode.Mutators)//Mutator mode
        {
            leaguePromotionReqText.text = "PERSONAL BEST: "+CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)//Ring mode
        {
            leaguePromotionReqText.text = "PERSONAL BEST: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)//Tower mode
        {
            leaguePromotionReqText.text = "PERSONAL BEST: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime);
        }

        TotalCashTxt.text = ProgressManager.instance.data.playerCash.ToString();
        TotalCoinsTxt.text = ProgressManager.instance.data.playerCredits.ToString();

        // Final coin total, set straight away. On a first enable displayAnim resets it to "0" and
        // counts back up to the same sum.
        coinsText.text = (inGameWonCoins + normalSetWinCoins + earnedThroughBoostcardCoins + onlineBonusCoins + awardMissingBonusCoins + tounamentBonusCoins + revengNChallegeBonusCoins+ ringExtraCoins).ToString();
        // Set before arcade XP is added below. On a first enable this text is reset and counted
        // again anyway.
        XPtext.text = Mathf.FloorToInt(ResultScreen.instance.USERXPEarned).ToString();
        cashText.text = ResultScreen.instance.cashAwardingValue.ToString();
        animOnEnable();
        if (isFirstTime)
        {
            isFirstTime = false;

            if (GameManager.Packinstance.isArcadeMode())
            {//XP earned through time spent in arcade mode
                // Arcade XP is whole minutes played times the arcade award. It is added to the
                // in-game XP source and the ResultScreen total, and written to
                // ProgressManager.playerXps. isFirstTime keeps this to one time.
                xpEarnedInGame += NwStopWatch.instance.getMinutes() * CONTROLLER.ARCADE_XP_AWARD;
                ProgressManager.instance.playerXps = NwStopWatch.instance.getMinutes() * CONTROLLER.ARCADE_XP_AWARD;
                ResultScreen.instance.USERXPEarned += NwStopWatch.instance.getMinutes() * CONTROLLER.ARCADE_XP_AWARD;
                // Arcade mode hides the cash panel.
                cashBG.gameObject.SetActive(false);
            }
            else
                cashBG.gameObject.SetActive(true);
            displayAnim();
        }
        else
        {
            // On later enables nothing is counted. The backgrounds and the three coin icons are
            // put back at their full-size resting positions, rotations and opacity, and the texts
            // from above stay as they are.
            xpBG.localScale = Vector2.one;
            coinsBG.localScale = Vector2.one;
            coin1.anchoredPosition = new Vector2(2.7f,-11.8f);
            coin2.anchoredPosition = new Vector2(-4.7f, 3.7f);
            coin3.anchoredPosition = new Vector2(2.7f, 17.4f);
            coin1.localEulerAngles = Vector3.zero;
            coin2.localEulerAngles = Vector3.zero;
            coin3.localEulerAngles = Vector3.zero;
            coin1.localScale = Vector2.one;
            coin2.localScale = Vector2.one;
            coin3.localScale = Vector2.one;

            Vector4 c = new Vector4(1,1,1,1);
            coin1.GetComponent<Image>().color = c;
            coin2.GetComponent<Image>().color = c;
            coin3.GetComponent<Image>().color = c;
            coinAnim.localScale = Vector2.zero;
            animTextBGRect.localScale = Vector2.zero;
        }

        ((RectTransform)coinsCounterText.transform.parent.GetComponent<RectTransform>()).localScale = Vector2.zero;

        // The player's picture ID, as a string, serves either as a download URL or as a resource
        // name.
        StartCoroutine(getProfilePics(ProgressManager.instance.data.PicID.ToString(), playerImage));
    }


    /// <summary>
    /// Sets the default picture first, so something is shown while a download is pending or if no
    /// branch applies.
    /// </summary>
    private IEnumerator getProfilePics(string url, Image profileImage)
    {
        profileImage.sprite = GameManager.Packinstance.DefaultProfilePic;
        // For Facebook and Google logins, the picture already held by GameManager is used and
        // turned into a circular sprite. No download is made.
        if (ProgressManager.instance.data.LoginType == (int)CONTROLLER.LoginType.Facebook || ProgressManager.instance.data.LoginType == (int)CONTROLLER.LoginType.Google)
        {
            profileImage.sprite = GameManager.instance.playerProfilePicture;

            Texture2D ProfilePic2DTemp = profileImage.sprite.texture;

            // CalculateTexture receives the texture's height and width plus half its width for
            // each of its three middle arguments, and returns the texture used for the round
            // sprite.
            Texture2D circleTexture = CONTROLLER.CalculateTexture(ProfilePic2DTemp.height, ProfilePic2DTemp.width, ProfilePic2DTemp.width / 2, ProfilePic2DTemp.width / 2, ProfilePic2DTemp.width / 2, ProfilePic2DTemp);

            Rect rec1 = new Rect(0, 0, circleTexture.width, circleTexture.height);
            Sprite circleSprite = Sprite.Create(circleTexture, rec1, new Vector2(0.5f, 0.5f), 100);
            profileImage.sprite = circleSprite;
        }
        else if (!string.IsNullOrEmpty(url))//DefaultProfPic
        {
            Texture2D ProfilePic2D = new Texture2D(0, 0);
            // Values longer than two characters are downloaded as a URL. Shorter ones load a
            // sprite named by the ID from Resources/ProfilePictures.
            if (url.Length > 2)
            {
                ProfilePic2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                WWW www = new WWW(url);
                yield return www;
                // The texture is filled only when the request finished with no error text.
                // Otherwise the blank 4x4 texture created above goes on to the crop step.
                if (www.isDone)
                {

                    if (www.error == null || www.error == string.Empty)
                    {
                        www.LoadImageIntoTexture(ProfilePic2D);
                        profileImage.sprite = Sprite.Create(ProfilePic2D, new Rect(0, 0, ProfilePic2D.width, ProfilePic2D.height), new Vector2());
                       
                    }
                }
            }
            else
            {
                profileImage.sprite = Resources.Load<Sprite>("ProfilePictures/" + url);
                ProfilePic2D = profileImage.sprite.texture;
            }
            Texture2D circleTexture = CONTROLLER.CalculateTexture(ProfilePic2D.height, ProfilePic2D.width, ProfilePic2D.width / 2, ProfilePic2D.width / 2, ProfilePic2D.width / 2, ProfilePic2D);

            Rect rec1 = new Rect(0, 0, circleTexture.width, circleTexture.height);
            Sprite circleSprite = Sprite.Create(circleTexture, rec1, new Vector2(0.5f, 0.5f), 100);
            profileImage.sprite = circleSprite;
        }
    }

    /// <summary>
    /// Starts from a blank state: counters at "0", coin icons hidden and transparent, and both
    /// backgrounds at scale zero.
    /// </summary>
    private void displayAnim()
    {
        coinsText.text = "0";
        XPtext.text = "0";

        coin1.localScale = Vector2.zero;
        coin2.localScale = Vector2.zero;
        coin3.localScale = Vector2.zero;
        coinAnim.localScale = Vector2.zero;
        Vector4 c = new Vector4(1, 1, 1, 0);
        coin1.GetComponent<Image>().color = c;
        coin2.GetComponent<Image>().color = c;
        coin3.GetComponent<Image>().color = c;
        coinAnim.GetComponent<Image>().color = c;
        animTextBGRect.localScale = Vector2.zero;

        coinsBG.localScale = Vector2.zero;
        xpBG.localScale = Vector2.zero;

        float animTime = 0.1f;

        sqnce = DOTween.Sequence();
        // The coin and XP backgrounds grow together because the XP tween is inserted at time 0. A
        // quick 1.1 then 1 bounce on the XP wipe's parent follows.
        sqnce.Append(coinsBG.DOScale(1, 0.5f));
        sqnce.Insert(0, xpBG.DOScale(1, 0.5f));
        sqnce.Append(xpWipe.transform.parent.GetComponent<RectTransform>().DOScale(1.1f, 0.02f));
        sqnce.Append(xpWipe.transform.parent.GetComponent<RectTransform>().DOScale(1, 0.02f));
        // Replacing sqnce inside the callback makes the coin-drop stage the one OnDisable kills if
        // the panel closes mid-intro.
        sqnce.AppendCallback(() =>
        {
            sqnce = DOTween.Sequence();

            // The three coins drop in 0.1 s apart. Each scales up, fades in and flies from
            // animStartPos and the start rotation to its placed pose. The middle coin spins the
            // other way.
            sqnce.Append(coin1.DOScale(1, animTime * 0.65f));
            sqnce.Insert(0, coin1.GetComponent<Image>().DOFade(1, animTime * 0.35f));
            sqnce.Insert(0, coin1.DOAnchorPos(animStartPos, animTime).From());
            sqnce.Insert(0, coin1.DORotate(animInitialRotation, animTime).From());

            sqnce.Insert(animTime, coin2.DOScale(1, animTime * 0.65f));
            sqnce.Insert(animTime, coin2.GetComponent<Image>().DOFade(1, animTime * 0.35f));
            sqnce.Insert(animTime, coin2.DOAnchorPos(animStartPos, animTime).From());
            sqnce.Insert(animTime, coin2.DORotate(animInitialRotation * -1, animTime).From());

            sqnce.Insert(animTime * 2, coin3.DOScale(1, animTime * 0.65f));
            sqnce.Insert(animTime * 2, coin3.GetComponent<Image>().DOFade(1, animTime * 0.35f));
            sqnce.Insert(animTime * 2, coin3.DOAnchorPos(animStartPos, animTime).From());
            sqnce.Insert(animTime * 2, coin3.DORotate(animInitialRotation, animTime).From());
            sqnce.AppendInterval(animTime * 2);
            sqnce.AppendCallback(() =>
            {
                // Unity cannot start a coroutine on an inactive object, so counting only begins if
                // the panel is still shown when the intro ends.
                if (gameObject.activeSelf)
                    animStartCoroutine = StartCoroutine(runCoinsXPAnim());
            });
            sqnce.SetUpdate(true);
        });
        sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Runs each nonzero coin source and then each XP source in a fixed order. Each waits for
    /// animComplete before the next starts, so only one popup and one counter are active at a time.
    /// </summary>
    private IEnumerator runCoinsXPAnim()
    {
        coinsText.text = "0";
        XPtext.text = "0";
        AnimText.text = string.Empty;
        totalCoinsComplete = 0;
        if (inGameWonCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(inGameWonCoins, "Bonus Coins: "));
            while (!animComplete) yield return null;
        }
        if (normalSetWinCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(normalSetWinCoins, "Match Win: "));
            while (!animComplete) yield return null;
        }
        if (earnedThroughBoostcardCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(earnedThroughBoostcardCoins, "Boost Card Bonus: "));
            while (!animComplete) yield return null;
        }
        if (awardMissingBonusCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(awardMissingBonusCoins, "Unlocked Bonus: "));
            while (!animComplete) yield return null;
        }
        if (ringExtraCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(ringExtraCoins, "Ring Mode: "));
            while (!animComplete) yield return null;
        }
        if (tounamentBonusCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(tounamentBonusCoins, "Tournament Bonus: "));
            while (!animComplete) yield return null;
        }
        if (revengNChallegeBonusCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(revengNChallegeBonusCoins, "Challenge / Revenge: "));
            while (!animComplete) yield return null;
        }
        if (onlineBonusCoins > 0)
        {
            animComplete = false;
            runCoinsAnim = true;
            animCoroutine = StartCoroutine(runAnim(onlineBonusCoins, "Online Bonus: "));
            while (!animComplete) yield return null;
        }



        // Resets the popup's second child position and rotation before the XP popups, which appear
        // lower on the panel.
        animTextBGRect.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 45);
        animTextBGRect.GetChild(1).GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        
        totalXPComplete = 0;
        if (xpEarnedInGame > 0)
        {
            animComplete = false;
            animCoroutine = StartCoroutine(runXPAnim(xpEarnedInGame, "XP Bonus: "));
            while (!animComplete) yield return null;
        }
        if (xpEarnedAfterMatch > 0)
        {
            animComplete = false;
            animCoroutine = StartCoroutine(runXPAnim(xpEarnedAfterMatch, "Match Win: "));
            while (!animComplete) yield return null;
        }
        if (xpEarnedThroughBoostcard > 0)
        {
            animComplete = false;
            animCoroutine = StartCoroutine(runXPAnim(xpEarnedThroughBoostcard, "Boost Card Bonus: "));
            while (!animComplete) yield return null;
        }
        if (xpEarnedInTournament > 0)
        {
            animComplete = false;
            animCoroutine = StartCoroutine(runXPAnim(xpEarnedInTournament, "Tournament Bonus: "));
            while (!animComplete) yield return null;
        }
        if (xpEarnedInRevengeNChallenge > 0)
        {
            animComplete = false;
            animCoroutine = StartCoroutine(runXPAnim(xpEarnedInRevengeNChallenge, "Challenge / Revenge: "));
            while (!animComplete) yield return null;
        }

        yield return null;
        // Coin shine starts only after all counting has finished.
        coinShineScript.enabled = true;
    }


    /// <summary>
    /// Counts the coin text from the shown running total up by coinsForAnim, while a popup shows
    /// the label and amount and coinsAnim loops a flying coin.
    /// </summary>
    private IEnumerator runAnim(int coinsForAnim, string AnimTextType)
    {
        float counterTime = 0.02f;
        int coins = 0;
        int incrementValue = 1;
        // Above 50 coins the step grows and the delay shrinks, keeping about 50 ticks. For
        // example, 130 coins gives a step of 2 and a 0.01 s wait, so 65 ticks. The last tick can
        // pass the target, and the exact total is written after the loop.
        if (coinsForAnim > 50)
        {
            incrementValue = Mathf.FloorToInt(coinsForAnim / 50.0f);
            counterTime = 0.02f / incrementValue;
        }

        AnimText.text = coinsForAnim.ToString();

        animTextBGRect.gameObject.SetActive(true);

        // Coin popups appear above the panel centre.
        animTextBGRect.anchoredPosition = new Vector2(0, 155.5f);

        sqnce = DOTween.Sequence();

        sqnce.Append(animTextBGRect.DOScale(Vector2.one * 1.1f, 0.15f));
        sqnce.Append(animTextBGRect.DOScale(Vector2.one, 0.05f));

        sqnce.SetUpdate(true);

        AnimText.text = AnimTextType + coinsForAnim.ToString();

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinsCounter);

        coinsAnim();
        while (coins < coinsForAnim)
        {
            coins += incrementValue;
            coinsText.text = (totalCoinsComplete + coins).ToString();
            yield return new WaitForSecondsRealtime(counterTime);
        }
        // The total only moves after the count ends, so the next source starts counting from here.
        totalCoinsComplete += coinsForAnim;
        coinsText.text = totalCoinsComplete.ToString();
        // Stops the coinsAnim loop before the popup hides.
        runCoinsAnim = false;
        yield return new WaitForSecondsRealtime(0.5f);

        sqnce = DOTween.Sequence();
        sqnce.Append(animTextBGRect.DOScale(Vector2.zero, 0.05f));
        sqnce.AppendCallback(() =>
        {
            runCoinsAnim = false;
            animComplete = true;

        });
        sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Flies one coin from animStartPos to the third coin's spot, about every 0.1 s, re-calling
    /// itself while runCoinsAnim is set. The local sequence shadows the field, so OnDisable stops
    /// this loop only by clearing runCoinsAnim.
    /// </summary>
    private void coinsAnim()
    {
        float animTime = 0.05f;

        Sequence sqnce = DOTween.Sequence();
        coinAnim.localScale = Vector2.zero;
        Vector4 c = new Vector4(1, 1, 1, 0);
        coinAnim.GetComponent<Image>().color = c;

        // Each pass restarts from the top coin's position, hidden and transparent, so repeated
        // passes look the same.
        coinAnim.anchoredPosition = coin3.anchoredPosition;
        rotationFactor *= -1;


        sqnce.Insert(0, coinAnim.DOScale(1, animTime * 0.65f));
        sqnce.Insert(0, coinAnim.GetComponent<Image>().DOFade(1, animTime * 0.35f));
        sqnce.Insert(0, coinAnim.DOAnchorPos(animStartPos, animTime).From());
        sqnce.Insert(0, coinAnim.DORotate(animInitialRotation * rotationFactor, animTime).From());

        sqnce.AppendInterval(animTime);

        sqnce.AppendCallback(() =>
        {
            if (runCoinsAnim)
                coinsAnim();
            else
            {
                // Once the flag is cleared, the pass ends with the flying coin hidden and back in
                // place.
                sqnce.Kill();
                coinAnim.localScale = Vector2.zero;
                coinAnim.GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
                coinAnim.anchoredPosition = coin3.anchoredPosition;
            }
        });
        sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Same counter pattern as runAnim, but for XP. The popup sits below the panel, and the XP wipe
    /// sweeps from x -30 to 100 after the popup bounce.
    /// </summary>
    private IEnumerator runXPAnim(int xpForAnim, string AnimTextType)
    {
        xpWipe.anchoredPosition = new Vector2(-30, 27);
        float counterTime = 0.02f;
        int xp = 0;
        // The default step of 2 drops to 1 when the source is 1 XP. Above 50 the step is a 25th of
        // the amount, so about 25 ticks. For example, 130 XP gives a step of 5 and a 0.004 s wait,
        // so 26 ticks. Overshoot is corrected by the exact total set after the loop.
        int incrementValue = 2;

        if(xpForAnim < incrementValue)
            incrementValue = xpForAnim;

        if (xpForAnim > 50)
        {
            incrementValue = Mathf.FloorToInt(xpForAnim / 25.0f);
            counterTime = 0.02f / incrementValue;
        }


        AnimText.text = xpForAnim.ToString();

        animTextBGRect.gameObject.SetActive(true);

        animTextBGRect.anchoredPosition = new Vector2(0, -139);

        sqnce = DOTween.Sequence();

        sqnce.Append(animTextBGRect.DOScale(Vector2.one * 1.1f, 0.15f));
        sqnce.Append(animTextBGRect.DOScale(Vector2.one, 0.05f));
        sqnce.Append(xpWipe.DOAnchorPosX(100, 0.2f));

        sqnce.SetUpdate(true);

        AnimText.text = AnimTextType + xpForAnim.ToString();

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.XPGain);

        while (xp < xpForAnim)
        {
            xp += incrementValue;
            XPtext.text = (totalXPComplete + xp).ToString();
            yield return new WaitForSecondsRealtime(counterTime);
        }
        totalXPComplete += xpForAnim;
        XPtext.text = totalXPComplete.ToString();
        yield return new WaitForSecondsRealtime(0.5f);

        sqnce = DOTween.Sequence();
        sqnce.Append(animTextBGRect.DOScale(Vector2.zero, 0.05f));
        // Only animComplete is set here. The coin loop flag is not involved in XP counting.
        sqnce.AppendCallback(() =>
        {
            animComplete = true;

        });
        sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Grows the whole progress panel from zero on every enable, first or not. It uses its own
    /// local sequence, separate from the field that OnDisable kills.
    /// </summary>
    private void animOnEnable()
    {
        progressDisplayBG.localScale = Vector2.zero;

        Sequence sqnce = DOTween.Sequence();
        sqnce.Append(progressDisplayBG.DOScale(1, 0.4f));
        sqnce.SetUpdate(true);
    }

    private void OnDisable()
    {
        // Stops the active intro or popup stage and any counting coroutines, and ends the coin
        // loop. Without this, a reopened panel could have two counters writing the same texts.
        if(sqnce!=null)sqnce.Kill();
        if (animStartCoroutine != null) StopCoroutine(animStartCoroutine);
        if (animCoroutine != null) StopCoroutine(animCoroutine);
        runCoinsAnim = false;
        animTextBGRect.localScale = Vector2.zero;

        if(!fromOnEnable)//This function has been reduced to minimum as it is causing bug, other than resultscreen script, this get called externally and causes issue 
        stopCoinsDeductAnim();
        fromOnEnable = false;
    }

    /// <summary>
    /// Public entry for the fee deduction. It stops any deduction already running, resets the
    /// display and restarts it. Coin shine stays off until stopCoinsDeductAnim turns it back on.
    /// </summary>
    public void runCoinDeductAnim()
    {
        if (coinDeductionAnim != null) StopCoroutine(coinDeductionAnim);
        resetCoins();
        coinDeductionAnim = StartCoroutine(coinsDeductAnim());
        coinShineScript.enabled = false;
    }

    /// <summary>
    /// Puts the totals back to stored values, kills the shared entry deduction sequence, marks the
    /// counter animation finished, and hides and clears every flying coin.
    /// </summary>
    private void resetCoins()
    {
        // The coin total here comes from ProgressManager.playerMoney, while the other methods read
        // data.playerCredits.
        TotalCoinsTxt.text = ProgressManager.instance.playerMoney.ToString();
        TotalCashTxt.text = ProgressManager.instance.data.playerCash.ToString();
        if (CONTROLLER.entryCoinDeductSqnce != null)
            CONTROLLER.entryCoinDeductSqnce.Kill();
        CONTROLLER.isCompletedCoinCounterTextAnim = true;
        for (int loop = 0; loop < coinsDeducting.Length; loop++)
        {
            coinsDeducting[loop].localScale = Vector2.zero;
            coinsDeducting[loop].GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
        }
    }

    private IEnumerator coinsDeductAnim()
    {
        // During the deduction the restart button is made non-interactable with colour-tint
        // feedback, and screenBG is shown over the panel.
        RestartBtn.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
        RestartBtn.GetComponent<Button>().interactable = false;
        screenBG.SetActive(true);
        CONTROLLER.isCompletedCoinCounterTextAnim = false;
        int CoinsToBeDeducted = GameManager.instance.FeeAmountToPay;
        ((RectTransform)coinsCounterText.transform.parent.GetComponent<RectTransform>()).DOScale(Vector2.one, 0.5f);
        // The label shows localized text 98 followed by the fee.
        coinsCounterText.text = " " + LocalizationData.instance.getText(98) + ": " + GameManager.instance.FeeAmountToPay;
        yield return new WaitForSecondsRealtime(1.0f);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinsCounter);
        startCoinDeductAnim();
        // Only the displayed number changes here. Stored credits are not changed by this loop.
        int coins = (int)ProgressManager.instance.data.playerCredits;
        // If the fee is under 20, fee/20 is 0, so the step is kept at 1 or more.
        while (coins > ((int)ProgressManager.instance.data.playerCredits - GameManager.instance.FeeAmountToPay))
        {
            // For example, a fee of 100 steps by 5, giving 20 ticks of 0.03 s, about 0.6 s in
            // total.
            coins -= Mathf.Max(1, GameManager.instance.FeeAmountToPay/20);
            TotalCoinsTxt.text = " " + coins.ToString();
            yield return new WaitForSecondsRealtime(0.03f);
        }
        // Writes the exact final value in case the last step went below the target.
        TotalCoinsTxt.text = " " + ((int)ProgressManager.instance.data.playerCredits - GameManager.instance.FeeAmountToPay).ToString();

        CONTROLLER.isCompletedCoinCounterTextAnim = true;
        yield return new WaitForSecondsRealtime(1.50f);
        // After a 1.5 s pause the display is reset, and then ResultScreen restarts the match.
        stopCoinsDeductAnim();
        ResultScreen.instance.restartNow();

    }

    /// <summary>
    /// Each coin's delay is its index times 0.3 of the deduct animation time, so the first coin
    /// starts at once and the rest follow in even steps.
    /// </summary>
    private void startCoinDeductAnim()
    {
        float delayIntervals = CONTROLLER.coinDeductAnimTime * 0.3f;
        for (int loop = 0; loop < coinsDeducting.Length; loop++)
        {
            CONTROLLER.entryCoinsDeductingAnim(coinsRect.anchoredPosition, coinsDeducting[loop], delayIntervals * ((float)loop * 1.0f));
        }
    }

    /// <summary>
    /// Public, and also called from OnDisable except when OnEnable calls it. It stops the
    /// deduction, shows the stored credits, removes the screen blocker, turns coin shine back on
    /// and hides the fee counter.
    /// </summary>
    public void stopCoinsDeductAnim()
    {
        if (coinDeductionAnim != null) StopCoroutine(coinDeductionAnim);

        resetCoins();
        coinsCounterText.text = string.Empty;
        TotalCoinsTxt.text = " "+ProgressManager.instance.data.playerCredits.ToString();
        screenBG.SetActive(false);
        coinShineScript.enabled = true;
        ((RectTransform)coinsCounterText.transform.parent.GetComponent<RectTransform>()).localScale = Vector2.zero;
    }

}
