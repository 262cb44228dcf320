// The host's part of Unity: builds each scene of the game from code, in the plainest form the game's code runs on —
// its manager objects with their components, every serialized reference filled with a blank object of its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StubHost;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
    public static readonly string[] SceneNames = { "SplashScreen", "MainMenu", "GamePlay" };

    // The root objects of each scene, in the order their Awake runs.
    static readonly Type[][] SceneRoots =
    {
        new[] { typeof(ProgressManager), typeof(AnalyticsManager), typeof(GameManager), typeof(SplashScreenScript) },
        new[] { typeof(AudioManager), typeof(DynamoDBInitializerScript), typeof(Timer), typeof(MainThreadDispatcher),
                typeof(NotificationManager), typeof(FirebasePushNotification), typeof(IAPHandler), typeof(AdIntegrate), typeof(MopubAnalytics),
                typeof(FacebookManager), typeof(GraphicsManager), typeof(GlobalTimer), typeof(PackManager), typeof(ScreenManager),
                typeof(PopupManager), typeof(FBScript), typeof(GoogleManagerScript), typeof(PHPManager), typeof(UserRegistrationScript),
                typeof(CheckForDeepLinking) },
        new[] { typeof(AudioManager), typeof(DynamoDBInitializerScript), typeof(GlobalTimer), typeof(PackManager), typeof(ScreenManager),
                typeof(PopupManager), typeof(ReplayData), typeof(BallController), typeof(RacketMovement), typeof(AI_RacketMovement),
                typeof(CameraMovement), typeof(Ball), typeof(Location), typeof(BoosterManager), typeof(NwStopWatch), typeof(ScoreManager),
                typeof(OnBoarding) },
    };

    // Where the layout put the match's reference points (owner type.field, or a root's type → world positions; an array's
    // element i takes [i % n]): a regulation table (2.74 m × 1.525 m) with its top at y 0 and its centre at the origin, the
    // user's end towards −z (CameraMovement's positions), the ball and the rackets at the ends, the walls 3–4 m away.
    static readonly Dictionary<string, Vector3[]> Placed = new Dictionary<string, Vector3[]>
    {
        ["BallController.LeftBorderOfTable"] = new[] { new Vector3(-0.7625f, 0, 0) }, ["BallController.RightBorderOfTable"] = new[] { new Vector3(0.7625f, 0, 0) },
        ["BallController.UserSideEND"] = new[] { new Vector3(0, 0, -1.37f) }, ["BallController.AISideEND"] = new[] { new Vector3(0, 0, 1.37f) },
        ["Location.bounds"] = new[] { new Vector3(3, 0, 0), new Vector3(0, 0, -4), new Vector3(0, 0, 4), new Vector3(-3, 0, 0) },
        ["Ball"] = new[] { new Vector3(0.2f, 0.25f, -1.6f) }, ["RacketMovement"] = new[] { new Vector3(0, 0.1f, -1.7f) },
        ["AI_RacketMovement"] = new[] { new Vector3(0, 0.1f, 1.7f) },
        // the AI's racket face, beside its hand: turned 30° for a backhand or 210° for a forehand (AI_RacketMovement.gotoPosition),
        // it comes 0.5 to the side where the hand left the ball
        ["AI_RacketMovement.racketCenterPoint"] = new[] { new Vector3(0.58f, 0.1f, 1.7f) },
        // the arcades' ends: rings over the net, towers' nodes on the opponent's half and the player's, mutator pads on both halves
        ["RingSpawner.leftLimit"] = new[] { new Vector3(-0.35f, 0.4f, 0) }, ["RingSpawner.rightLimit"] = new[] { new Vector3(0.35f, 0.4f, 0) },
        ["TowerSpawner.otherSideNodes"] = new[] { new Vector3(-0.1f, 0, 0.3f), new Vector3(0.1f, 0, 0.3f), new Vector3(0.1f, 0, 1.1f), new Vector3(-0.1f, 0, 1.1f) },
        ["TowerSpawner.playerSideNodes"] = new[] { new Vector3(0.1f, 0, -0.3f), new Vector3(-0.1f, 0, -0.3f), new Vector3(-0.1f, 0, -1.1f), new Vector3(0.1f, 0, -1.1f) },
        ["MutatorManager.padPosRef"] = new[] { new Vector3(-0.15f, 0, -0.75f), new Vector3(0.15f, 0, -0.75f), new Vector3(-0.15f, 0, 0.75f), new Vector3(0.15f, 0, 0.75f) },
        ["MutatorManager.leftLimit"] = new[] { new Vector3(-0.6f, 0, 0) }, ["MutatorManager.rightLimit"] = new[] { new Vector3(0.6f, 0, 0) },
    };

    // Objects that the code finds by path or tag (scene → path, tag, component, position): the pitch marks, the net, the board, the light, the camera.
    static readonly Dictionary<int, (string, string, Type, Vector3)[]> Found = new Dictionary<int, (string, string, Type, Vector3)[]>
    {
        [2] = new[] { ("ProgrammingReferences_New/UserShortPitch", "Untagged", (Type)null, new Vector3(0, 0, 0.45f)),   // where the user's shots land
                      ("ProgrammingReferences_New/UserLongPitch", "Untagged", null, new Vector3(0, 0, 1.05f)),
                      ("ProgrammingReferences_New/AiShortPitch", "Untagged", null, new Vector3(0, 0, -0.45f)),
                      ("ProgrammingReferences_New/AiLongPitch", "Untagged", null, new Vector3(0, 0, -1.05f)),
                      ("Net", "Net", typeof(Renderer), Vector3.zero), ("Board_Top", "Board_Top", typeof(Renderer), Vector3.zero),
                      ("LightObj", "LightObj", null, new Vector3(0, 3, 0)), ("Main Camera", "MainCamera", typeof(Camera), new Vector3(0, 1.2f, -2.68f)) },
    };

    // Serialized references whose object carries a component of the game's (owner type.field → component).
    static readonly Dictionary<string, Type> Carried = new Dictionary<string, Type>
    {
        ["SplashScreenScript.expansionFileChecker"] = typeof(UnityObbManager),
        ["OnBoarding.gameObject"] = typeof(ScreenOrientaitonLandscapeOnly),
        ["PopupManager.PopUpBG"] = typeof(UnityEngine.UI.RawImage),
        // the arcade spawners that the score manager switches on: the ones that the boosters, the ball and the rackets hold
        ["ScoreManager.RingModeSpawner"] = typeof(RingSpawner), ["ScoreManager.TowerModeSpawner"] = typeof(TowerSpawner),
        ["ScoreManager.MutatorModeSpawner"] = typeof(MutatorManager),
    };

    // The pool's prefabs, in PoolManager.ObjectList order (cubeTower, ring1, mutagen, coinPouch, ring2, ring3, coinPFX): the class
    // each carries, and a ring's type (ring1 the big one, ring3 the small one).
    static readonly (Type, object)[] Pooled =
    {
        (typeof(Tower), null), (typeof(Ring), Ring.RingType.Big), (typeof(Mutagen), null), (typeof(Mutagen), null),
        (typeof(Ring), Ring.RingType.Medium), (typeof(Ring), Ring.RingType.Small), (typeof(PooledObject), null),
    };

    // Arrays indexed by an enum: one element per value, carrying the class of that name.
    static readonly Dictionary<string, Type> EnumArrays = new Dictionary<string, Type>
    {
        ["ScreenManager.ScreenArray"] = typeof(ScreenManager.ScreenName),
        ["PopupManager.PopupArray"] = typeof(PopupManager.PopupName),
    };

    // Data assets held as UnityEngine.Object and cast by the game: GameManager.data is read by position (see its Awake).
    static readonly Dictionary<string, Type[]> Typed = new Dictionary<string, Type[]>
    {
        ["NotificationManager.AchievementData"] = new[] { typeof(NotifyMessages) },
        ["GameManager.data"] = new[] { typeof(LeagueData), typeof(TourData), typeof(ChallengeData), typeof(CardData),
                                       typeof(DifficultyBasedXPData), typeof(StarsRequiredToUnlock), typeof(PremiumPaddlesData) },
    };

    // Screen and popup slots whose class has another name (each hides or names its own slot in its code), and classes
    // that sit beside a slot's class on its object, before it (the qualifier screen's data and its info buttons).
    static readonly Dictionary<string, Type> Slots = new Dictionary<string, Type>
    {
        ["PackUnlockScreen"] = typeof(PacksUnlockScreen), ["TournamentInfoScreen"] = typeof(TInfoPanel), ["TournamentOptionsPopUp"] = typeof(UnfinishedTournamentPopUp),
        ["PendingMatchDisplayPopup"] = typeof(ResumeMatchDisplayPopup), ["WorldTourNew"] = typeof(WorldTourMatchInfoPopup),
        ["UnlockedAssetHightlightPopup"] = typeof(UnlockedAssetHighlightPopupScript), ["ModeUnlockedWarningPopup"] = typeof(ModeUnlockWarningScript),
        ["TourmentInformationPopUp"] = typeof(TMentsInfoPopup), ["TournamentReplayInfoPopUp"] = typeof(TReplayInfoPopupScript),
        ["FBGLRegistrationPopup"] = typeof(FBGLUserRegistrationPopUp), ["UniqueUserNameErrorPopUp"] = typeof(UniqueNameErrorPopUp),
        ["CoinXpAchievementPopUp"] = typeof(AchieveClaimXpCoinsPopUp), ["WatchVideoReplayPopUp"] = typeof(ReplayPopUp),
        ["BoostCardsScreen1"] = typeof(BoostCardsCategory), ["BoostCardsScreen2"] = typeof(BoostCards),
    };
    static readonly Dictionary<string, Type> Beside = new Dictionary<string, Type> { ["TQualifierMatchScreen"] = typeof(TournamentDataGenScreen) };
    // References to a component on their owner's own object (owner type.field): each pack slot's timer, which finds its Pack beside it.
    static readonly HashSet<string> OnOwnObject = new HashSet<string> { "Pack.timeKeeper" };
    // References that the layout points at what a component beside them holds (owner type.field → that component's field, element):
    // a slot's timer counts down on the slot's button (its label, its "opens in" text, its image).
    static readonly Dictionary<string, (Type, string, int)> Shared = new Dictionary<string, (Type, string, int)>
    {
        ["TimeKeeper.timerText"] = (typeof(Pack), "textList", 3), ["TimeKeeper.OpensinText"] = (typeof(Pack), "textList", 2),
        ["TimeKeeper.bgImage"] = (typeof(Pack), "btnImage", -1),
    };
    // Components laid out on a child of a class's object or of a reference's (owner type.field, an array's element by index),
    // with the value of their setting: the main screen's daily-bonus timer; the store tabs' timers, shown with their tab (1 offers,
    // 2 daily deals, 4 starter packs); the main screen's offer banners, with the special offers' timer under them
    // (GlobalTimer.updateTheData reads its parent) and the starter pack's timer on its banner (banner5); the arcade modes' panels
    // on the result screen, with their locks as last children.
    static readonly ILookup<string, (Type, string, object)> Under = new (string, (Type, string, object))[]
    {
        ("MainScreen", (typeof(GlobalTimer), nameof(GlobalTimer.sessionName), GlobalTimer.SESSIONS.DailyBonus)),
        ("StoreScreen.Tabs1", (typeof(GlobalTimer), nameof(GlobalTimer.sessionName), GlobalTimer.SESSIONS.SpecialOffers)),
        ("StoreScreen.Tabs2", (typeof(GlobalTimer), nameof(GlobalTimer.sessionName), GlobalTimer.SESSIONS.DailyDeals)),
        ("StoreScreen.Tabs4", (typeof(GlobalTimer), nameof(GlobalTimer.sessionName), GlobalTimer.SESSIONS.StarterPacks)),
        ("MainScreen", (typeof(MainScreenOffersDisplayScript), null, null)),
        ("MainScreenOffersDisplayScript", (typeof(GlobalTimer), nameof(GlobalTimer.sessionName), GlobalTimer.SESSIONS.SpecialOffers)),
        ("MainScreenOffersDisplayScript.banner5", (typeof(GlobalTimer), nameof(GlobalTimer.sessionName), GlobalTimer.SESSIONS.StarterPacks)),
        ("ModesUnlockDisplayScript.mutatorsArcadeObj", (typeof(LockAnimation), null, null)), ("ModesUnlockDisplayScript.towersArcadeObj", (typeof(LockAnimation), null, null)),
        ("ModesUnlockDisplayScript.ringsArcadeObj", (typeof(LockAnimation), null, null)),
    }.ToLookup(e => e.Item1, e => e.Item2);

    // References that the layout points at one object on a popup (owner type.field → popup slot/object): the sign-in forms'
    // fields, which the managers read and the popups show, and the messages that the managers write on the error popups.
    static readonly Dictionary<string, string> OnPopup = new Dictionary<string, string>
    {
        ["FBScript.FBGLUsernameText"] = "FBGLRegistrationPopup/Username", ["UserRegistrationScript.FBGLUsername"] = "FBGLRegistrationPopup/Username",
        ["FBGLUserRegistrationPopUp.UsernameInputField"] = "FBGLRegistrationPopup/Username",
        ["UserLoginPopup.EmailID"] = "UserLoginPopUp/EmailID", ["UserRegistrationScript.CustomLoginEmailText"] = "UserLoginPopUp/EmailID",
        ["UserLoginPopup.password"] = "UserLoginPopUp/Password", ["UserRegistrationScript.CustomLoginPasswordText"] = "UserLoginPopUp/Password",
        ["UserLoginPopup.EmailIDRegistration"] = "UserRegistrationPopUp/Email", ["UserRegistrationScript.email"] = "UserRegistrationPopUp/Email",
        ["UserLoginPopup.passwordRegistration"] = "UserRegistrationPopUp/Password", ["UserRegistrationScript.password"] = "UserRegistrationPopUp/Password",
        ["UserRegistrationScript.username"] = "UserRegistrationPopUp/Username", ["UserRegistrationScript.confirmEmail"] = "UserRegistrationPopUp/ConfirmEmail",
        ["UserRegistrationScript.InvalidFormText"] = "UniqueUserNameErrorPopUp/Message", ["UserRegistrationScript.InvalidFormTextFBGL"] = "UniqueUsernameFBGLPopUp/Message",
        ["UserRegistrationScript.InvalidLoginText"] = "ErrorPopupForCustomLogin/Message",
    };
    // The objects made for those references so far (each popup object is made once per scene).
    static readonly Dictionary<string, object> madeOnPopup = new Dictionary<string, object>();

    // Objects laid out hidden, shown by the code: the input blocker (while an animation runs), the tutorial's popups, hints and hands.
    static readonly HashSet<string> Hidden = new HashSet<string>
    {
        "ScreenManager.screenInteractionDisableBG", "OnBoarding.popupOnBoarding", "OnBoarding.infoPopup", "OnBoarding.boostCardSelection",
        "OnBoarding.spinAnimations", "OnBoarding.boostCardHands",
        "SpinWheelScript.watchVideoObj",   // the wheel's video button: shown in place of the centre button while a paid spin is offered
        // the result screen's panels that its taps show one after another (ResultScreen.tapToContinueBtn)
        "ResultScreen.tournamentResultScreenScript", "ResultScreen.leagueProgressDisplayScript", "ResultScreen.modesUnlockDisplayScript",
        "ResultScreen.leaderBoardLevelUpAnimDisplayScript", "ResultScreen.inGameWinningPackDisplayScript", "ResultScreen.achievementsClaimInResultScreenScript",
        "ResultScreen.revengeInGameScreenScript",   // shown by its send button (ResultScreen.sendRevengeRChallengeBtn)
    };
    // References laid out on another of their owner's objects (owner type.field → field): the tutorial popups' texts and buttons.
    static readonly Dictionary<string, string> Inside = new Dictionary<string, string>
    {
        ["OnBoarding.popupOnBoardingText"] = "popupOnBoarding", ["OnBoarding.okButton"] = "popupOnBoarding",
        ["OnBoarding.infoPopupText"] = "infoPopup", ["OnBoarding.infoPopuUpOkButton"] = "infoPopup",
        ["OnBoarding.boostCardSelectionText"] = "boostCardSelection",
        ["AI_RacketMovement.racketCenterPoint"] = "hand",   // the racket in the AI's hand
    };

    static readonly int BoostCategories = Enum.GetValues(typeof(BoostCardsCategory.BoostCardsType)).Length;
    static readonly string[] PackTitles = { "STEEL PACK", "BRONZE PACK", "SILVER PACK", "GOLD PACK", "DIAMOND PACK" };
    static readonly float[] PackMinutes = { 60, 180, 360, 720, 1440 };
    static readonly int[] PackVideos = { 1, 1, 2, 2, 3 };   // rewarded videos that open each pack type at once

    // Values that the scenes' layout set (scene index, owner type.field → value): each loading screen loads the other scene.
    static readonly Dictionary<(int, string), object> LaidOut = new Dictionary<(int, string), object>
    {
        [(1, "LoadingScreen.scene")] = 2, [(2, "LoadingScreen.scene")] = 1,
        // The cash that each real-money product slot pays (IAPHandler: 0-4 cash packs, 12-13 cash value packs).
        // The five pack types (steel, bronze, silver, gold, diamond): their titles, unlock times in minutes, videos to open.
        [(1, "PackManager.TotalPackTitles")] = PackTitles, [(2, "PackManager.TotalPackTitles")] = PackTitles,
        [(1, "PackManager.TotalTimeToUnlockPacks")] = PackMinutes, [(2, "PackManager.TotalTimeToUnlockPacks")] = PackMinutes,
        [(1, "PackManager.PackTotalVideosCount")] = PackVideos, [(2, "PackManager.PackTotalVideosCount")] = PackVideos,
        // The pack claim popup can be closed unless a pack's opening holds it (PackClaimPopup.OnShow); the prefab held it so.
        [(0, "PackClaimPopup.closeBtn")] = true, [(1, "PackClaimPopup.closeBtn")] = true, [(2, "PackClaimPopup.closeBtn")] = true,
        [(1, "IAPHandler.productCashValue")] = new[] { 100, 250, 600, 1500, 4000, 0, 0, 0, 0, 0, 0, 0, 500, 1200, 0, 0, 0, 0, 0, 0 },
        // The game's identity pool: the one that its developer login (DeveloperAuthenticatedCredentials) uses.
        [(1, "DynamoDBInitializerScript.cognitoIdentityPoolString")] = IdentityPool, [(2, "DynamoDBInitializerScript.cognitoIdentityPoolString")] = IdentityPool,
        // The arcade spawners: rings over the net (radii by PoolManager.ObjectList: ring1 big, ring2 medium, ring3 small; the size
        // curve draws one of the three), towers and mutator pads on the table, each with its interval (s), maximum and sizes (m).
        [(2, "RingSpawner.spawnInterval")] = 2f, [(2, "RingSpawner.maxLiveRings")] = 1f, [(2, "RingSpawner.delayTime")] = 1f,
        [(2, "RingSpawner.ringThickness")] = 0.1f, [(2, "RingSpawner.ringOuterRadius")] = 0.3f,
        [(2, "RingSpawner.ringRadius")] = new[] { 0, 0.3f, 0, 0, 0.25f, 0.2f },
        [(2, "RingSpawner.RingSizeCurve")] = new AnimationCurve(Key(0, 1), Key(0.34f, 1), Key(0.34f, 4), Key(0.67f, 4), Key(0.67f, 5), Key(1, 5)),
        [(2, "TowerSpawner.spawnInterval")] = 0.5f, [(2, "TowerSpawner.maxLiveTowers")] = 2f, [(2, "TowerSpawner.towerColliderRadius")] = 0.15f,
        [(2, "TowerSpawner.towerColliderHeight")] = 0.5f, [(2, "TowerSpawner.towerBehaviour")] = TowerSpawner.Behaviour.Horizontal,
        [(2, "MutatorManager.spawnInterval")] = 2f, [(2, "MutatorManager.maxLiveMutagens")] = 1f, [(2, "MutatorManager.maxLiveCoins")] = 1f,
        [(2, "MutatorManager.lifeTime")] = 10f, [(2, "MutatorManager.coinLifeTime")] = 10f, [(2, "MutatorManager.cubeColliderSize")] = 0.1f,
        [(2, "MutatorManager.padXLength")] = 0.3f, [(2, "MutatorManager.padZLength")] = 0.6f, [(2, "MutatorManager.padHeight")] = 0.05f,
        [(2, "MutatorManager.mutatorDuration")] = Enumerable.Repeat(10f, Enum.GetValues(typeof(MutatorManager.Mutator)).Length).ToArray(),
        [(2, "MutatorManager.ballExpandFactor")] = 2f, [(2, "MutatorManager.ballExpandFactorMed")] = 1.5f, [(2, "MutatorManager.ballShrinkFactor")] = 0.5f,
        [(2, "MutatorManager.batExpandFactor")] = 1.5f, [(2, "MutatorManager.batShrinkFactor")] = 0.6f, [(2, "MutatorManager.ballSpeedIncFactor")] = 1.3f,
        [(2, "MutatorManager.ballSpeedDecFactor")] = 0.7f, [(2, "MutatorManager.SpinAngle")] = 20f,
        [(2, "PoolManager.poolLimit")] = 2,
    };
    static Keyframe Key(float time, float value) => new Keyframe { time = time, value = value };
    static string IdentityPool => (string)typeof(DeveloperAuthenticatedCredentials).GetField("IDENTITY_POOL", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    // Arrays and lists whose length the layout set (owner type.field → length): one lock per table.
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        ["TableSelectionScreen.LockedImage"] = CONTROLLER.TablesMaxProgressCount.Length,
        ["TQualifierMatchsScreen.FlagSourceArray"] = CONTROLLER.CountryName.Count,   // one flag per country
        ["Location.bounds"] = 4 * 16,   // four per location (Location.PopulateBounds)
        // one per boost card category (BoostCardsCategory.BoostCardsType)
        ["BoostCardsCategory.CountDisplayText"] = BoostCategories, ["BoostCardsCategory.cardCataegory"] = BoostCategories,
        ["GlobalTimer.timerText"] = 1,   // a timer's one text
        ["ResumeMatchDisplayPopup.UserScores"] = 7, ["ResumeMatchDisplayPopup.OpntScores"] = 7,   // one per set of the longest match
    };

    // Prefabs that the game loads from Resources, by path, with the class each carries.
    public static readonly string[] PrefabPaths =
    {
        "Prefabs/06PackClaim_Popup", "Prefabs/05UnlockPack_Popup", "Prefabs/11PackUnlockScreen", "Prefabs/12StoreScreen",
        "Prefabs/13RevengeScreen", "Prefabs/26ErrorPopup", "Prefabs/21PaymentStatusPopUp", "Prefabs/37CoinXpAchieve_Popup",
        "Prefabs/48Mega_Deal_Popup", "RewardVideoLoadingScreen", "Coins_Flying_Animation", "Prefabs/unlockTheLockAnim",
    };

    // Prefabs of plain UI art that the game loads untyped (as GameObject) and fills itself: blank, carrying no class of the game.
    public static readonly string[] ArtPrefabPaths =
    {
        "SpinItemObjs/SpinOriginalItem", "SpinItemObjs/CoinsImage", "SpinItemObjs/LocationImage", "SpinItemObjs/PackCardTitleBG",
        "SpinItemObjs/PackSubCategoryDisplayBG", "SpinItemObjs/PaddleImage", "SpinItemObjs/Rarity", "SpinItemObjs/TableShadow",
    };

    const int ArrayLength = 16;
    const int MaxDepth = 3;
    static readonly Assembly Game = typeof(GameManager).Assembly, Stubs = typeof(Loop).Assembly;
    static List<Component> built = new List<Component>();
    static int scene;
    static readonly Queue<(Component, int)> toFill = new Queue<(Component, int)>();
    static readonly List<GameObject> laidOutActive = new List<GameObject>();

    // Scenes.Build: creates the scene's roots inactive, fills their references, then activates them (Awake, OnEnable).
    static SceneBuilder() { Blanks.Supply = Supply; }

    public static void Build(int index, string name)
    {
        scene = index;
        madeOnPopup.Clear();
        built = Loop.AllObjects().SelectMany(g => g.GetComponents<Component>()).ToList();
        List<GameObject> roots = new List<GameObject>();
        foreach (Type t in SceneRoots[index])
        {
            if (built.Any(c => c.GetType() == t)) continue;   // a manager kept by DontDestroyOnLoad
            GameObject go = Blanks.NewBlank(t.Name);
            go.SetActive(false);
            Component root = Add(go, t, 0);
            roots.Add(go);
            // Its screens are made with it, so that they start before the later roots (the match's HUD reads the resumed match
            // before ScoreManager takes it); their references are filled with the others.
            foreach (FieldInfo f in Serialized(t).Where(f => EnumArrays.ContainsKey(t.Name + "." + f.Name)))
                f.SetValue(root, Make(f.FieldType, f.Name, t.Name + "." + f.Name, root, 0));
        }
        // The managers that hold the screens and popups are filled first, so other references find those objects.
        List<(Component, int)> items = toFill.OrderBy(i => EnumArrays.Keys.Any(k => k.StartsWith(i.Item1.GetType().Name + ".")) ? 0 : 1).ToList();
        toFill.Clear();
        items.ForEach(toFill.Enqueue);
        FillAll();
        // The popups that PopupManager loads from Resources again once it has freed them, each carrying its slot's class and
        // saved hidden as its slot is (OnShow shows it).
        foreach (PopupManager m in built.OfType<PopupManager>().Where(m => roots.Contains(m.gameObject)).ToList())
            for (int i = 0; i < m.PopupArray.Length; i++)
                if (typeof(PopupManager).GetMethod("getResourcesPrefabPath", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(m, new object[] { (PopupManager.PopupName)i }) is string path && path != "")
                    RegisterPrefab(path, m.PopupArray[i].name, m.PopupArray[i].GetType()).SetActive(false);
        if (Found.TryGetValue(index, out var found))
            foreach ((string path, string tag, Type carried, Vector3 at) in found)
            {
                Transform t = null;
                foreach (string part in path.Split('/'))
                    t = (t == null ? Loop.Roots().FirstOrDefault(r => r.name == part)?.transform : t.Find(part)) ?? Blanks.NewBlank(part, t).transform;
                t.gameObject.tag = tag;
                t.position = at;
                if (carried != null && t.GetComponent(carried) == null) WithMaterial(t.gameObject.AddComponent(carried));
            }
        foreach (Component c in built.Where(c => c != null).ToList())
        {
            if (Placed.TryGetValue(c.GetType().Name, out Vector3[] root)) c.transform.position = root[0];
            foreach (FieldInfo f in Serialized(c.GetType()))
                if (Placed.TryGetValue(c.GetType().Name + "." + f.Name, out Vector3[] at) && f.GetValue(c) is object v)
                {
                    object[] placed = v is Array a ? a.Cast<object>().ToArray() : new[] { v };
                    for (int i = 0; i < placed.Length; i++)
                        if (placed[i] is GameObject g && g) g.transform.position = at[i % at.Length];
                        else if (placed[i] is Component k && k) k.transform.position = at[i % at.Length];
                }
        }
        foreach (GameObject go in roots) go.SetActive(true);
        foreach (GameObject go in laidOutActive) go.SetActive(true);
        laidOutActive.Clear();
    }

    // Registers the prefabs that the game loads, each carrying the class whose name fits its path.
    public static void RegisterPrefabs()
    {
        foreach (string path in PrefabPaths)
            RegisterPrefab(path, Path.GetFileName(path), Match(Path.GetFileName(path), typeof(MonoBehaviour), new HashSet<Type>()));
        foreach (string path in ArtPrefabPaths) RegisterPrefab(path, Path.GetFileName(path), null);
    }

    static GameObject RegisterPrefab(string path, string name, Type t)
    {
        GameObject go = NewPrefab(name, t);
        Prefabs.Register(path, go);
        return go;
    }

    static GameObject NewPrefab(string name, Type t)
    {
        GameObject go = Prefabs.NewAsset(name);
        Blanks.Mark(go);
        if (t != null) Add(go, t, 1);
        FillAll();
        return go;
    }

    static void FillAll()
    {
        while (toFill.Count > 0)
        {
            (Component c, int depth) = toFill.Dequeue();
            Fill(c, c.GetType(), depth);
        }
    }

    // A screen whose Awake (or OnEnable: the store's first enable) hides its own object (`gameObject.SetActive(false)`) was
    // laid out active, so that it runs at load.
    static bool HidesItselfInAwake(Type t) => HidesItselfIn(t, "Awake") || HidesItselfIn(t, "OnEnable");

    static bool HidesItselfIn(Type t, string message)
    {
        MethodInfo awake = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        byte[] il = awake?.GetMethodBody()?.GetILAsByteArray();
        if (il == null) return false;
        for (int i = 0; i + 11 < il.Length; i++)
            if (il[i] == 0x02 && il[i + 1] == 0x28 && il[i + 6] == 0x16 && il[i + 7] == 0x6F
                && awake.Module.ResolveMethod(BitConverter.ToInt32(il, i + 2)).Name == "get_gameObject"
                && awake.Module.ResolveMethod(BitConverter.ToInt32(il, i + 8)).Name == "SetActive")
                return true;
        return false;
    }

    static Component Add(GameObject go, Type t, int depth)
    {
        Component c = WithMaterial(go.AddComponent(t));
        if (Carried.TryGetValue(t.Name + ".gameObject", out Type extra)) go.AddComponent(extra);
        built.Add(c);
        toFill.Enqueue((c, depth));
        LayUnder(go, t.Name);
        return c;
    }

    static void LayUnder(GameObject go, string key)
    {
        foreach (var under in Under[key])
        {
            Component c = Add(Blanks.NewBlank(under.Item1.Name, go.transform), under.Item1, 1);
            if (under.Item2 != null) under.Item1.GetField(under.Item2).SetValue(c, under.Item3);
        }
    }

    // The fields Unity serializes: public or [SerializeField], not static, const or [NonSerialized].
    static IEnumerable<FieldInfo> Serialized(Type type)
    {
        for (Type t = type; t != null && (t.Assembly == Game || t.Assembly == Stubs); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    yield return f;
    }

    static void Fill(object target, Type type, int depth)
    {
        Component owner = target as Component;
        foreach (FieldInfo f in Serialized(type))
        {
            object value = f.GetValue(target);
            string key = type.Name + "." + f.Name;
            if (LaidOut.TryGetValue((scene, key), out object laid)) { f.SetValue(target, laid); continue; }
            if (f.DeclaringType.Assembly == Stubs && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;   // a stand-in's own settings
            if (value == null || (value is Object o && o == null) || (value is Object[] sized && Lengths.ContainsKey(key) && sized.All(x => x == null))
                || (value is IList empty && empty.Count == 0 && Lengths.ContainsKey(key)))
            {
                f.SetValue(target, Make(f.FieldType, f.Name, key, owner, depth));
                if (Inside.TryGetValue(key, out string panel) && f.GetValue(target) is Object part)   // laid out on its owner's panel
                    (part is GameObject g ? g.transform : ((Component)part).transform).SetParent(type.GetField(panel).GetValue(target) is GameObject p ? p.transform : (Transform)type.GetField(panel).GetValue(target), false);
            }
            else if (value is Object[] slots && slots.Length > 0 && slots.All(x => x == null))   // sized in code, filled by the layout
                for (int i = 0; i < slots.Length; i++) slots[i] = (Object)Make(f.FieldType.GetElementType(), f.Name + i, key, owner, depth);
            else if (f.FieldType.IsValueType && !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType.Assembly == Game)
            {
                Fill(value, f.FieldType, depth);   // a serializable struct: fill its references, then store it back
                f.SetValue(target, value);
            }
        }
    }

    static object Make(Type type, string name, string key, Component owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (OnPopup.TryGetValue(key, out string at) && built.FirstOrDefault(c => c is Popup && c && c.name == at.Split('/')[0]) is Component popup)
            return madeOnPopup.TryGetValue(at, out object made) ? made : madeOnPopup[at] = Make(type, at.Split('/')[1], "", popup, depth);
        if (!type.IsArray && Typed.TryGetValue(key, out Type[] typed)) return MakeData(typed[0], depth);
        if (type.IsArray) return MakeArray(type.GetElementType(), name, key, owner, depth);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            // A list of a scene root's class holds that root (BallController.ballList: the match's ball).
            IList list = (IList)Activator.CreateInstance(type);
            if (SceneRoots[scene].Contains(type.GetGenericArguments()[0]))
                foreach (Component c in built.Where(c => c != null && c.GetType() == type.GetGenericArguments()[0])) list.Add(c);
            for (int i = 0; i < (Lengths.TryGetValue(key, out int laid) ? laid : 0); i++) list.Add(Make(type.GetGenericArguments()[0], name + i, key, owner, depth));
            return list;
        }
        if (type == typeof(GameObject))   // a game's component that a reference carries is the one laid out already, if any
            return Carried.TryGetValue(key, out Type carries) && carries.Assembly == Game && built.FirstOrDefault(c => c != null && carries.IsInstanceOfType(c)) is Component k
                ? k.gameObject : Blank(name, owner, key).gameObject;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Blank(name, owner, key).transform;
        if (Shared.TryGetValue(key, out var beside) && owner.GetComponent(beside.Item1) is Component held && beside.Item1.GetField(beside.Item2).GetValue(held) is object v)
            return v is Array items ? items.GetValue(beside.Item3) : v;
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component c = OnOwnObject.Contains(key) ? owner.GetComponent(type) : MakeComponent(type, name, owner, depth);
            if (c != null && Hidden.Contains(key)) c.gameObject.SetActive(false);
            return c;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type)) return MakeData(type, depth);
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (type.Assembly == Game && type.IsClass && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
            && depth < MaxDepth)
        {
            object plain = Activator.CreateInstance(type);   // a [Serializable] class: Unity creates it
            Fill(plain, type, depth + 1);
            return plain;
        }
        return null;
    }

    // A blank object: it answers GetComponent and GetChild with what the code asks for (see StubHost.Blanks). It sits two
    // levels below its owner, as laid-out UI does, so that code climbing its parents stays inside its own panel.
    static Transform Blank(string name, Component owner, string key)
    {
        // The ball's markers, shadow and pitch stand apart from it (its OnDestroy destroys them one by one), so they don't fly with it.
        Transform panel = owner == null || owner is Ball ? null : Blanks.NewBlank(name + " panel", Blanks.NewBlank(name + " holder", owner.transform).transform).transform;
        GameObject go = Blanks.NewBlank(name, panel);
        if (Carried.TryGetValue(key, out Type carried)) Add(go, carried, 1);
        LayUnder(go, owner?.GetType().Name + "." + name);
        if (Hidden.Contains(key)) go.SetActive(false);
        return go.transform;
    }

    // Blanks.Supply: a component that the code asks a blank object for, its references filled before its Awake.
    static Component Supply(GameObject go, Type type)
    {
        return Blanks.Add(go, type, c => { built.Add(WithMaterial(c)); Fill(c, type, MaxDepth - 1); FillAll(); });
    }

    // A laid-out renderer has its material.
    static Component WithMaterial(Component c)
    {
        if (c is Renderer r && r.sharedMaterial == null) r.sharedMaterial = new Material { name = c.name };
        return c;
    }

    static Component MakeComponent(Type type, string name, Component owner, int depth)
    {
        if (type.Assembly == Game)
        {
            Component existing = built.FirstOrDefault(c => c != null && type.IsInstanceOfType(c));
            if (existing != null) return existing;
            // A scene's manager, screen or popup that this scene doesn't hold stays missing, as in Unity.
            if (depth >= MaxDepth || type.IsAbstract || SceneRoots.Any(r => r.Contains(type))
                || typeof(Screens).IsAssignableFrom(type) || typeof(Popup).IsAssignableFrom(type)) return null;
        }
        if (type.IsAbstract) return null;
        // The score's texts stand on the match's HUD, the gameplay screen.
        if (owner is ScoreManager && (type == typeof(UnityEngine.UI.Text) || type == typeof(TMPro.TextMeshProUGUI)))
            owner = built.FirstOrDefault(c => c is GameplayScreen) ?? owner;
        return Add(Blank(name, owner, "").gameObject, type, depth + 1);
    }

    // A data asset, filled from src/Resources/Data/<type>.json where the game ships it.
    static ScriptableObject MakeData(Type type, int depth)
    {
        if (type.IsAbstract) return null;
        ScriptableObject data = ScriptableObject.CreateInstance(type);
        TextAsset json = Resources.Load<TextAsset>("Data/" + type.Name);
        if (json != null) JsonUtility.FromJsonOverwrite(json.text, data);
        Fill(data, type, depth);
        return data;
    }

    static Array MakeArray(Type element, string name, string key, Component owner, int depth)
    {
        if (Typed.TryGetValue(key, out Type[] types))
            return types.Select(t => (object)MakeData(t, depth)).ToArray().ToTypedArray(element);
        if (key == "PoolManager.ItemsToPool")
            return Pooled.Select((p, i) =>
            {
                GameObject go = NewPrefab(p.Item1.Name, p.Item1);
                PooledObject pooled = go.GetComponent<PooledObject>();
                pooled.type = (PoolManager.ObjectList)i;
                if (pooled is Ring ring) ring.ringType = (Ring.RingType)p.Item2;
                return go;
            }).ToArray();
        if (EnumArrays.TryGetValue(key, out Type keys))
        {
            string[] names = keys.GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.Name).Where((n, i) => (int)Enum.Parse(keys, n) == i).ToArray();   // (not the other names)
            Array screens = Array.CreateInstance(element, names.Length);
            HashSet<Type> used = new HashSet<Type>(built.Select(c => c.GetType()));
            for (int i = 0; i < names.Length; i++)
            {
                Type t = Slots.TryGetValue(names[i], out Type slot) ? slot : Match(names[i], element, used) ?? element;
                used.Add(t);
                GameObject go = Blanks.NewBlank(names[i], owner.transform);
                go.SetActive(false);   // shown by DisplayScreen / DisplayPopup
                if (Beside.TryGetValue(names[i], out Type beside)) Add(go, beside, 1);
                screens.SetValue(Add(go, t, 1), i);
                if (HidesItselfInAwake(t)) laidOutActive.Add(go);
            }
            if (scene == 2 && keys == typeof(ScreenManager.ScreenName))   // the match's HUD beside the screens, laid out shown
            {
                GameObject hud = Blanks.NewBlank("Gameplay", owner.transform);
                hud.SetActive(false);
                Add(hud, typeof(GameplayScreen), 1);
                laidOutActive.Add(hud);
            }
            return screens;
        }
        bool objects = typeof(Object).IsAssignableFrom(element), structs = element.IsValueType && element.Assembly == Game;
        if (!objects && element != typeof(string) && !element.IsValueType || depth >= MaxDepth) return Array.CreateInstance(element, 0);
        Array array = Array.CreateInstance(element, Lengths.TryGetValue(key, out int length) ? length : ArrayLength);
        for (int i = 0; i < array.Length; i++)
        {
            object item = structs ? array.GetValue(i) : Make(element, name + i, key, owner, depth);
            if (structs) Fill(item, element, depth + 1);
            if (item != null) array.SetValue(item, i);
        }
        return array;
    }

    static Array ToTypedArray(this object[] items, Type element)
    {
        Array a = Array.CreateInstance(element, items.Length);
        Array.Copy(items, a, items.Length);
        return a;
    }

    // The game's class whose name fits an enum value or a resource name (MainScreen, LoginScreen → LoginScreenScript, ...).
    public static Type Match(string name, Type baseType, HashSet<Type> used)
    {
        string n = Normalize(name);
        Type[] candidates = Game.GetTypes().Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !used.Contains(t)).ToArray();
        return candidates.FirstOrDefault(t => Normalize(t.Name) == n)
            ?? candidates.Where(t => Normalize(t.Name).StartsWith(n) || n.StartsWith(Normalize(t.Name))).OrderBy(t => t.Name.Length).FirstOrDefault();
    }

    static string Normalize(string name)
    {
        string s = new string(name.Where(char.IsLetter).ToArray()).ToLowerInvariant();
        foreach (string suffix in new[] { "script", "popup", "screen", "s" })
            if (s.EndsWith(suffix) && s.Length > suffix.Length + 2) s = s.Substring(0, s.Length - suffix.Length);
        return s;
    }
}
