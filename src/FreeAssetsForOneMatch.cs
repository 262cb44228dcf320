/*
 * Shows a popup offering a free trial of one asset for a single match. When the player accepts, it
 * hands that asset's choice to the game manager, then either continues a premium paddle design or
 * loads a quick match. OnShow stores the asset type and, for premium paddle trials, the tier and
 * paddle indices. It also counts in player prefs how often the ordinary offer has been shown.
 * OnEnable reads those fields to build the preview (a random location or table, a randomly
 * assembled 3D paddle, or a premium paddle sprite) and writes the message, after which
 * playWithFreeAssets passes the type and indices on.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreeAssetsForOneMatch : Popup
{
    public Image freeAssetLocation;
    public Image freeAssetTable;
    public GameObject freeAssetPaddleParent;
    public Image freeAssetPremiumPaddle;
    public Text popupmsg;
    /// <summary>
    /// Asset kind read by OnEnable: 1 location, 2 table, 3 assembled paddle, 4 premium paddle; any
    /// other value shows no preview and an empty name in the message.
    /// </summary>
    private int freeAssetsType;
    /// <summary>
    /// Meaning depends on the type: location or table index, paddle shape, or premium tier;
    /// subIndex is the paddle colour or the paddle within the tier, and OnEnable sets stickerIndex
    /// only for type 3.
    /// </summary>
    private int index, subIndex, stickerIndex;
    /// <summary>
    /// True when opened for a premium paddle trial; it switches both the display counting and the
    /// accept path.
    /// </summary>
    private bool isPremiumPaddleFreeTrial;

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        freeAssetsType = data.data;
        isPremiumPaddleFreeTrial = data.isData;
        if (isPremiumPaddleFreeTrial)
        {
            // For premium trials the store item type and pack id are reused as the tier and paddle
            // indices that OnEnable reads for type 4.
            index = data.StoreItemType;
            subIndex = data.packId;
        }
        base.OnShow(cb, data);

        // Counts shows of the ordinary offer in a cycle of three: with no key it stores 1, the
        // next show stores 2, and the third reaches 3 and deletes the key so the cycle restarts;
        // accepting also deletes it.
        if (!isPremiumPaddleFreeTrial)
        {
            if (PlayerPrefs.HasKey("freeAssetFisplayedCount"))
            {
                var count = PlayerPrefs.GetInt("freeAssetFisplayedCount");
                count++;
                if (count < 3)
                {
                    PlayerPrefs.SetInt("freeAssetFisplayedCount", count);
                }
                else
                {
                    PlayerPrefs.DeleteKey("freeAssetFisplayedCount");
                }
            }
            else
            {
                PlayerPrefs.SetInt("freeAssetFisplayedCount", 1);
            }
        }

    }
    /// <summary>
    /// Reads fields set by OnShow, so those must be assigned before the object is enabled. It hides
    /// all four preview groups first, so that only the branch for the current type shows one.
    /// </summary>
    public void OnEnable()
    {
        freeAssetLocation.transform.parent.gameObject.SetActive(false);
        freeAssetTable.transform.parent.gameObject.SetActive(false);
        freeAssetPaddleParent.transform.parent.gameObject.SetActive(false);
        freeAssetPremiumPaddle.transform.parent.gameObject.SetActive(false);
        string badgesEarnedOnFreeTrial = string.Empty;
        if (freeAssetsType == 1)
        {
            // Compares unlocked locations outside the world tour with 16 minus the world tour
            // count (with 4 world tour locations the limit is 12), and passes false or true as the
            // second flag accordingly.
            if ( ((ProgressManager.instance.data.locationsUnlocked.Count) - (GameManager.instance.noOfWorldTourLocationsUnlocked())) < (16- (CONTROLLER.WorldTourLocationIndices.Count)) )
            {

                index = GameManager.Packinstance.GetLocationRandomIndex(false, false);
            }
            else
            {
                index = GameManager.Packinstance.GetLocationRandomIndex(false, true);
            }
            freeAssetLocation.sprite = GameManager.Packinstance.LocationSprites[index];
            // The location name, and the table name below, are localised by looking up the key at
            // the same index as the sprite.
            badgesEarnedOnFreeTrial = LocalizationData.instance.getText(CONTROLLER.LocationNames[index]);
            freeAssetLocation.transform.parent.gameObject.SetActive(true);
        }
        else if (freeAssetsType == 2)
        {
            index = GameManager.Packinstance.GetTableRandomIndex(false);
            freeAssetTable.sprite = GameManager.Packinstance.TableSprites[index];
            badgesEarnedOnFreeTrial = LocalizationData.instance.getText(CONTROLLER.TableNames[index]);
            freeAssetTable.transform.parent.gameObject.SetActive(true);
        }
        else if (freeAssetsType == 3)
        {
            // Shape, colour and sticker are each drawn at random from indices not yet unlocked;
            // once all of one kind are unlocked, the player's current quick play selection is used
            // and nothing is added to the label.
            var _ShapeIndex = 0;
            if (ProgressManager.instance.data.PaddleShapesUnlocked.Count < 6)
            {
                var _Shapes = new System.Collections.Generic.List<int>();
                for (int i = 0; i < 6; i++)
                {
                    if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(i))
                        _Shapes.Add(i);
                }

                // Example: with shapes 0, 2 and 5 unlocked, the candidates are 1, 3 and 4, and one
                // of these is picked.
                _ShapeIndex = _Shapes[UnityEngine.Random.Range(0, _Shapes.Count)];

                _Shapes.Clear();
                _Shapes = null;
                badgesEarnedOnFreeTrial = "PADDLE SHAPE";
            }
            else
            {
                _ShapeIndex = ProgressManager.instance.data.quickPlayData.userSltcnDtls.RktShpIndx;
            }

            var _SubTypeIndex = 0;
            if (ProgressManager.instance.data.PaddleMaterialsUnlocked.Count < 11)
            {
                var _SubTypes = new System.Collections.Generic.List<int>();

                for (int i = 0; i < 11; i++)
                {
                    if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(i))
                        _SubTypes.Add(i);
                }
                _SubTypeIndex = _SubTypes[UnityEngine.Random.Range(0, _SubTypes.Count)];
                _SubTypes.Clear();
                _SubTypes = null;
                // Builds a comma separated label such as "PADDLE SHAPE, PADDLE COLOUR"; if every
                // part is already unlocked it stays empty.
                if (!string.IsNullOrEmpty(badgesEarnedOnFreeTrial))
                {
                    badgesEarnedOnFreeTrial += ", PADDLE COLOUR";
                }
                else
                {
                    badgesEarnedOnFreeTrial = "PADDLE COLOUR";
                }
            }
            else
            {
                _SubTypeIndex = ProgressManager.instance.data.quickPlayData.userSltcnDtls.MtrlIndx;
            }


            var _StickerIndex = 0;
            if (ProgressManager.instance.data.PaddleStickersUnlocked.Count < 69)
            {
                var _Stickers = new System.Collections.Generic.List<int>();

                for (int i = 0; i < 69; i++)
                {
                    if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(i))
                        _Stickers.Add(i);
                }
                _StickerIndex = _Stickers[UnityEngine.Random.Range(0, _Stickers.Count)];
                _Stickers.Clear();
                _Stickers = null;
                if (!string.IsNullOrEmpty(badgesEarnedOnFreeTrial))
                {
                    badgesEarnedOnFreeTrial += ", PADDLE STICKER";
                }
                else
                {
                    badgesEarnedOnFreeTrial = "PADDLE STICKER";
                }
            }
            else
            {
                _StickerIndex = ProgressManager.instance.data.quickPlayData.userSltcnDtls.PdlStkrIndx;
            }

           
            // Loads the shape prefab by its resource name and parents the copy under the preview
            // holder.
            var _ShapeObj = Instantiate(Resources.Load<GameObject>("PaddleShapes/" + CONTROLLER.PaddleShapesResourceNames[_ShapeIndex]));

            _ShapeObj.transform.parent = freeAssetPaddleParent.transform;
            // Poses the holder's first child, which is the new paddle when the holder was empty.
            // It is centred, tipped 90 degrees, scaled up and moved to the UI layer, and its third
            // child gets a tiny downward offset and a half turn.
            var _MainPaddle = freeAssetPaddleParent.transform.GetChild(0).gameObject;
            _MainPaddle.transform.localPosition = new Vector3(0f, 0f, 0f);
            _MainPaddle.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            _MainPaddle.transform.GetChild(2).transform.localPosition = Vector3.down * 0.001f;
            _MainPaddle.transform.GetChild(2).transform.localEulerAngles = Vector3.forward * 180f;
            _MainPaddle.transform.localScale = new Vector3(8.87f, 8.87f, 8.87f);
            _MainPaddle.transform.ChangeLayersRecursively("UI");

            // The shape prefab must have its blade, rubber and sticker renderers as its first
            // three children.
            var _BladeMaterial = _ShapeObj.transform.GetChild(0).GetComponent<Renderer>();
            var _RubberMaterial = _ShapeObj.transform.GetChild(1).GetComponent<Renderer>();
            var _StickerMaterial = _ShapeObj.transform.GetChild(2).GetComponent<Renderer>();


            // Blade and rubber use the same colour index, looked up in two separate name tables.
            _BladeMaterial.material = (Material)Resources.Load("RacketMaterials/" + CONTROLLER.PaddleBladeMaterialsResourceNames[_SubTypeIndex], typeof(Material));
            _RubberMaterial.material = (Material)Resources.Load("RacketMaterials/" + CONTROLLER.PaddleRubberMaterialsResourceNames[_SubTypeIndex], typeof(Material));

            // Sticker index 0 hides the sticker renderer; any other index loads a 2D texture with
            // a fixed offset and scale.
            if (_StickerIndex == 0)
            {
                _StickerMaterial.enabled = false;
            }
            else
            {
                _StickerMaterial.enabled = true;
                _StickerMaterial.material.mainTexture = (Texture)Resources.Load("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[_StickerIndex], typeof(Texture));
                _StickerMaterial.material.mainTextureOffset = new Vector2(-0.05f, -0.02f);
                _StickerMaterial.material.mainTextureScale = new Vector2(1.1f, 1.03f);
            }

            // Stores the picks so that playWithFreeAssets passes the exact previewed paddle to the
            // game manager.
            index = _ShapeIndex;
            subIndex = _SubTypeIndex;
            stickerIndex = _StickerIndex;

            freeAssetPaddleParent.transform.parent.gameObject.SetActive(true);
            
        }
        else if (freeAssetsType == 4)
        {
            // Here index and subIndex are the tier and paddle assigned in OnShow.
            freeAssetPremiumPaddle.sprite = (Sprite)Resources.Load("PremiumPaddles_2D/" + GameManager.instance.premiumPaddlesData.tierData[index].tierPaddles[subIndex].sprite_ResourceName, typeof(Sprite));
            badgesEarnedOnFreeTrial = GameManager.instance.premiumPaddlesData.tierData[index].tierPaddles[subIndex].paddleTitle;
            freeAssetPremiumPaddle.transform.parent.gameObject.SetActive(true);
        }

        popupmsg.text = "You've earned a free trial for <b>" + badgesEarnedOnFreeTrial + "</b>";

    }
    /// <summary>
    /// Accepting either continues the premium paddle design flow, clearing the spin trial pref and
    /// setting freeAssetType to -1, or sets up a quick match with this asset.
    /// </summary>
    public void playWithFreeAssets()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup);
        if (isPremiumPaddleFreeTrial)
        {
            GameManager.PaddleDesignInstance.ContinueButton();

            if (PlayerPrefs.HasKey("SpinFreeTrial"))
            {
                PlayerPrefs.DeleteKey("SpinFreeTrial");
            }

            GameManager.instance.freeAssetType = -1;
        }
        else
        {
            if (PlayerPrefs.HasKey("freeAssetFisplayedCount"))
            {
                PlayerPrefs.DeleteKey("freeAssetFisplayedCount");
            }

            GameManager.instance.gameMode = GameManager.GameMode.QuickMatch;

            // Reuses the last quick play setup when allowed; otherwise it uses the league index as
            // the difficulty, the default set count and 11 points.
            if (ProgressManager.instance.data.quickPlayData.canDisplayPrevSetUp)
            {
                GameManager.instance.hardMode = ProgressManager.instance.data.quickPlayData.hardMode;
                GameManager.instance.SetVal = ProgressManager.instance.data.quickPlayData.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.quickPlayData.pointCount;
            }
            else
            {
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
                GameManager.instance.SetVal = CONTROLLER.DEFAULT_SETS_TO_BE_PLAYED;
                GameManager.instance.PointVal = 11;
            }

            // Hands the type and indices to the game manager before switching to the loading
            // screen.
            GameManager.instance.freeAssetType = freeAssetsType;
            GameManager.instance.freeAssetIndex = index;
            GameManager.instance.freeAssetSubIndex = subIndex;
            GameManager.instance.freeAssetStickerIndex = stickerIndex;

            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        }

    }
    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup);
    }

    /// <summary>
    /// Disabling destroys the popup object, so its fields do not carry over to a later showing.
    /// </summary>
    private void OnDisable()
    {
        Destroy(gameObject);
    }

}
