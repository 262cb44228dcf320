/*
 * Fills and animates the pre-match popup for a world tour location: names and pictures of both
 * players, the location and table artwork, and one panel for each of the three matches. OnEnable
 * reads saved tour progress and writes the chosen location index, table index, hard mode and game
 * mode into GameManager as it goes. It then styles each stage panel and calls runAnims for the
 * entry tweens. ProceedToMatch hides the popup and opens the loading screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WorldTourMatchInfoPopup : Popup
{
    public Image LocationImage;
    public Image TableImage;
    public Text LocationTitleText;
    public Text TableTitleText, userNameText, opponentNameText;
    public Text[] StageTexts;
    public Image[] starImage;
    public GameObject[] playBtn, lockBGs;
    public Sprite[] Stars;
    public Sprite redBG, greyBG;
    public Image[] stageBGImages;
    public RectTransform titleText, closeBtnRect, vsTextRect, playerBGRect, opponentBGRect;
    public Image playerImage;
    public Image opponentImage;

    private void OnEnable()
    {
        userNameText.text = GameManager.Packinstance.getPlayerNameForPrinting();
        opponentNameText.text = GameManager.instance.GetOpponentName();

        // The number from GetRandomRangeBTW(0,39) is stored as a string and used as the file name
        // under Resources/ProfilePictures, so opponentImageURL and the shown picture stay in step.
        GameManager.instance.opponentImageURL = (GameManager.Packinstance.GetRandomRangeBTW(0,39)).ToString();
        opponentImage.sprite = Resources.Load<Sprite>("ProfilePictures/" + GameManager.instance.opponentImageURL);

        // Login types 1 and 2 use the already loaded playerProfilePicture; any other type loads a
        // bundled picture by PicID.
        if(ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
        {
            playerImage.sprite = GameManager.instance.playerProfilePicture;
        }
        else
        {
            playerImage.sprite = Resources.Load<Sprite>("ProfilePictures/" + ProgressManager.instance.data.PicID);
        }

        // The chosen picture's texture goes through CONTROLLER.CalculateTexture, with half the
        // texture width passed for three arguments, and the result is wrapped in a new sprite with
        // a centered pivot and 100 pixels per unit.
        Texture2D tex1 = CONTROLLER.CalculateTexture(playerImage.sprite.texture.height, playerImage.sprite.texture.width, playerImage.sprite.texture.width/2, playerImage.sprite.texture.width/2, playerImage.sprite.texture.width/2, playerImage.sprite.texture);
        Rect rec1 = new Rect(0, 0, tex1.width, tex1.height);
        Sprite sp1 = Sprite.Create(tex1, rec1, new Vector2(0.5f, 0.5f), 100);
        playerImage.sprite = sp1;

        GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.worldTourData.worldTourHardMode;

        // The location ID is mapped through CONTROLLER.WorldTourLocationIndices to an index into
        // the location sprites and names, and the table is reset to the first one.
        int locationID = GameManager.instance.SelectedWorldTourLocationID;
        GameManager.instance.SelectedWorldTourLocationIndex = CONTROLLER.WorldTourLocationIndices[locationID];
        GameManager.instance.SelectedWorldTourTableIndex = 0;

        LocationImage.sprite = GameManager.Packinstance.LocationSprites[GameManager.instance.SelectedWorldTourLocationIndex];
        LocationTitleText.text = LocalizationData.instance.getText(CONTROLLER.LocationNames[GameManager.instance.SelectedWorldTourLocationIndex]);

        TableImage.sprite = GameManager.Packinstance.TableSprites[GameManager.instance.SelectedWorldTourTableIndex];
        TableTitleText.text = LocalizationData.instance.getText(CONTROLLER.TableNames[GameManager.instance.SelectedWorldTourTableIndex]);

        string stage2Title = string.Empty;

        // WorldTour is the default; the loop below replaces it only when the selected stage is
        // index 1.
        GameManager.instance.worldTourGameMode = GameManager.GameMode.WorldTour;

        WorldTourProgress.tourStageProgress row = new WorldTourProgress.tourStageProgress();
        // Only rows whose locationID matches the selected location change the panels, and stageID
        // indexes every panel array, so it has to lie within their bounds.
        for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
        {
            row = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
            if (GameManager.instance.SelectedWorldTourLocationID == row.locationID)
            {
                stageBGImages[row.stageID].sprite = redBG;
                playBtn[row.stageID].SetActive(false);
                starImage[row.stageID].gameObject.SetActive(false);
                lockBGs[row.stageID].SetActive(false);

                // Stars win over skipped, and skipped over never played: stars show Stars[1], a
                // skip shows Stars[0], and an unplayed stage gets the grey background and a
                // swinging lock; a played stage with neither keeps a bare red panel.
                if (row.stars > 0)
                {
                    starImage[row.stageID].gameObject.SetActive(true);
                    starImage[row.stageID].sprite = Stars[1];
                }
                else if (row.isSkipped)
                {
                    starImage[row.stageID].gameObject.SetActive(true);
                    starImage[row.stageID].sprite = Stars[0];
                }
                else if (!row.isPlayedOnce)
                {
                    stageBGImages[row.stageID].sprite = greyBG;
                    lockBGs[row.stageID].SetActive(true);
                    lockSwing(row.stageID);
                }

                // Stage index 1 is the second match, whose mode comes from stage2Mode: 0 gives
                // Mutators and any other value Towers, and that name also titles its panel.
                if (row.stageID == 1)
                {
                    if (row.stage2Mode == 0)
                    {
                        stage2Title = GameManager.GameMode.Mutators.ToString();
                        if (GameManager.instance.SelectedWorldTourStageID == 1)
                        {
                            GameManager.instance.worldTourGameMode = GameManager.GameMode.Mutators;
                        }
                    }
                    else
                    {
                        if (GameManager.instance.SelectedWorldTourStageID == 1)
                        {
                            GameManager.instance.worldTourGameMode = GameManager.GameMode.Towers;
                        }
                        stage2Title = GameManager.GameMode.Towers.ToString();
                    }
                }
            }
        }

        // The first and third matches show localized text 5 as their mode, and all three show the
        // same saved points and sets counts.
        StageTexts[0].text = "MATCH 1 - <b>" + LocalizationData.instance.getText(5) + "</b> \n" + ProgressManager.instance.data.worldTourData.worldTourPointsCount.ToString() + " points - " + ProgressManager.instance.data.worldTourData.worldTourSetsCount.ToString()+" sets";
        StageTexts[1].text = "MATCH 2 - <b>" + stage2Title.ToUpper() + "</b> \n" + ProgressManager.instance.data.worldTourData.worldTourPointsCount.ToString() + " points - " + ProgressManager.instance.data.worldTourData.worldTourSetsCount.ToString()+" sets";
        StageTexts[2].text = "MATCH 3 - <b>" + LocalizationData.instance.getText(5) + "</b> \n" + ProgressManager.instance.data.worldTourData.worldTourPointsCount.ToString() + " points - " + ProgressManager.instance.data.worldTourData.worldTourSetsCount.ToString()+" sets";

        // Done after the loop so the selected stage always has a red panel and play button,
        // overriding any star or lock the loop gave it.
        stageBGImages[GameManager.instance.SelectedWorldTourStageID].sprite = redBG;
        starImage[GameManager.instance.SelectedWorldTourStageID].gameObject.SetActive(false);
        playBtn[GameManager.instance.SelectedWorldTourStageID].SetActive(true);
        lockBGs[GameManager.instance.SelectedWorldTourStageID].SetActive(false);

        runAnims();
    }

    void runAnims()
    {
        // Scales start at zero so the DOScale tweens below grow these elements from nothing to
        // full size.
        TableImage.transform.parent.localScale = Vector2.zero;
        LocationImage.transform.parent.localScale = Vector2.zero;
        vsTextRect.localScale = Vector2.zero;

        var seq = DOTween.Sequence();

        // From() makes each slide start 300 units to the side and move back to the position set in
        // the layout.
        seq.Append(titleText.DOAnchorPosX(titleText.anchoredPosition.x + 300, 0.3f).From());
        seq.Insert(0, closeBtnRect.DOAnchorPosX(closeBtnRect.anchoredPosition.x - 300, 0.3f).From());

        seq.Insert(0.2f, LocationImage.transform.parent.DOScale(1, 0.4f));
        seq.Insert(0.4f, TableImage.transform.parent.DOScale(1, 0.38f));
        GameObject[] bgObjs = new GameObject[3];
        for(int i = 0; i < 3; i++)
        {
            bgObjs[i] = stageBGImages[i].gameObject;
        }
        CONTROLLER.isInAnim = false;
        CONTROLLER.screenAnimation(bgObjs, Vector3.one, null, null, 0.2f);
        seq.Insert(0, vsTextRect.DOScale(1, 0.2f));

        seq.Insert(0, playerBGRect.DOLocalMoveX(playerBGRect.localPosition.x - 300, 0.3f).From());
        seq.Insert(0, opponentBGRect.DOLocalMoveX(opponentBGRect.localPosition.x + 300, 0.3f).From());
    }

    /// <summary>
    /// The popup is hidden first, and the selections OnEnable stored in GameManager stay in place
    /// for the loading screen.
    /// </summary>
    public void ProceedToMatch()
    {
        CloseButton();
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
    }

    /// <summary>
    /// Rocks the lock icon, the first child of lockBGs[index], through fourteen 0.2-second
    /// rotations about Z whose angle flips sign and shrinks from 20 degrees to zero, so the swing
    /// dies out after 2.8 seconds. The angle is reset to zero first so that repeated calls start
    /// from rest.
    /// </summary>
    public void lockSwing(int index)
    {
        RectTransform lockTransform = lockBGs[index].transform.GetChild(0).GetComponent<RectTransform>();
        var seq = DOTween.Sequence();
        lockTransform.localEulerAngles = Vector3.zero;
        seq.Insert(0, lockTransform.DORotate(Vector3.forward * -20, 0.2f));
        seq.Insert(0.2f, lockTransform.DORotate(Vector3.forward * 18, 0.2f));
        seq.Insert(0.4f, lockTransform.DORotate(Vector3.forward * -16, 0.2f));
        seq.Insert(0.6f, lockTransform.DORotate(Vector3.forward * 14, 0.2f));
        seq.Insert(0.8f, lockTransform.DORotate(Vector3.forward * -12, 0.2f));
        seq.Insert(1, lockTransform.DORotate(Vector3.forward * 10, 0.2f));
        seq.Insert(1.2f, lockTransform.DORotate(Vector3.forward * -8, 0.2f));
        seq.Insert(1.4f, lockTransform.DORotate(Vector3.forward * 6, 0.2f));
        seq.Insert(1.6f, lockTransform.DORotate(Vector3.forward * -4, 0.2f));
        seq.Insert(1.8f, lockTransform.DORotate(Vector3.forward * 3, 0.2f));
        seq.Insert(2, lockTransform.DORotate(Vector3.forward * -2, 0.2f));
        seq.Insert(2.2f, lockTransform.DORotate(Vector3.forward * 1, 0.2f));
        seq.Insert(2.4f, lockTransform.DORotate(Vector3.forward * -0.5f, 0.2f));
        seq.Insert(2.6f, lockTransform.DORotate(Vector3.zero, 0.2f));
    }

    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WorldTourNew);
    }
}
