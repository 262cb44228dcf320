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
                typeof(PopupManager), typeof(ScoreManager), typeof(OnBoarding) },
    };

    // Serialized references whose object carries a component of the game's (owner type.field → component).
    static readonly Dictionary<string, Type> Carried = new Dictionary<string, Type>
    {
        ["SplashScreenScript.expansionFileChecker"] = typeof(UnityObbManager),
        ["OnBoarding.gameObject"] = typeof(ScreenOrientaitonLandscapeOnly),
        ["PopupManager.PopUpBG"] = typeof(UnityEngine.UI.RawImage),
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

    // Prefabs that the game loads from Resources, by path, with the class each carries.
    public static readonly string[] PrefabPaths =
    {
        "Prefabs/06PackClaim_Popup", "Prefabs/05UnlockPack_Popup", "Prefabs/11PackUnlockScreen", "Prefabs/12StoreScreen",
        "Prefabs/13RevengeScreen", "Prefabs/26ErrorPopup", "Prefabs/21PaymentStatusPopUp", "Prefabs/37CoinXpAchieve_Popup",
        "Prefabs/48Mega_Deal_Popup", "RewardVideoLoadingScreen", "Coins_Flying_Animation", "Prefabs/unlockTheLockAnim",
    };

    const int ArrayLength = 16;
    const int MaxDepth = 3;
    static readonly Assembly Game = typeof(GameManager).Assembly, Stubs = typeof(Loop).Assembly;
    static List<Component> built = new List<Component>();
    static readonly Queue<(Component, int)> toFill = new Queue<(Component, int)>();
    static readonly List<GameObject> laidOutActive = new List<GameObject>();

    // Scenes.Build: creates the scene's roots inactive, fills their references, then activates them (Awake, OnEnable).
    static SceneBuilder() { Blanks.Supply = Supply; }

    public static void Build(int index, string name)
    {
        built = Loop.AllObjects().SelectMany(g => g.GetComponents<Component>()).ToList();
        List<GameObject> roots = new List<GameObject>();
        foreach (Type t in SceneRoots[index])
        {
            if (built.Any(c => c.GetType() == t)) continue;   // a manager kept by DontDestroyOnLoad
            GameObject go = Blanks.NewBlank(t.Name);
            go.SetActive(false);
            Add(go, t, 0);
            roots.Add(go);
        }
        // The managers that hold the screens and popups are filled first, so other references find those objects.
        List<(Component, int)> items = toFill.OrderBy(i => EnumArrays.Keys.Any(k => k.StartsWith(i.Item1.GetType().Name + ".")) ? 0 : 1).ToList();
        toFill.Clear();
        items.ForEach(toFill.Enqueue);
        FillAll();
        foreach (GameObject go in roots) go.SetActive(true);
        foreach (GameObject go in laidOutActive) go.SetActive(true);
        laidOutActive.Clear();
    }

    // Registers the prefabs that the game loads, each carrying the class whose name fits its path.
    public static void RegisterPrefabs()
    {
        foreach (string path in PrefabPaths)
        {
            GameObject go = Prefabs.NewAsset(Path.GetFileName(path));
            Blanks.Mark(go);
            Type t = Match(Path.GetFileName(path), typeof(MonoBehaviour), new HashSet<Type>());
            if (t != null) Add(go, t, 1);
            FillAll();
            Prefabs.Register(path, go);
        }
    }

    static void FillAll()
    {
        while (toFill.Count > 0)
        {
            (Component c, int depth) = toFill.Dequeue();
            Fill(c, c.GetType(), depth);
        }
    }

    // A screen whose Awake hides its own object (`gameObject.SetActive(false)`) was laid out active, so that Awake runs at load.
    static bool HidesItselfInAwake(Type t)
    {
        MethodInfo awake = t.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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
        Component c = go.AddComponent(t);
        if (Carried.TryGetValue(t.Name + ".gameObject", out Type extra)) go.AddComponent(extra);
        built.Add(c);
        toFill.Enqueue((c, depth));
        return c;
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
            if (f.DeclaringType.Assembly == Stubs && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;   // a stand-in's own settings
            if (value == null || (value is Object o && o == null))
                f.SetValue(target, Make(f.FieldType, f.Name, key, owner, depth));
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
        if (!type.IsArray && Typed.TryGetValue(key, out Type[] typed)) return MakeData(typed[0], depth);
        if (type.IsArray) return MakeArray(type.GetElementType(), name, key, owner, depth);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(type);
        if (type == typeof(GameObject)) return Blank(name, owner, key).gameObject;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Blank(name, owner, key).transform;
        if (typeof(Component).IsAssignableFrom(type)) return MakeComponent(type, name, owner, depth);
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
        Transform panel = owner == null ? null : Blanks.NewBlank(name + " panel", Blanks.NewBlank(name + " holder", owner.transform).transform).transform;
        GameObject go = Blanks.NewBlank(name, panel);
        if (Carried.TryGetValue(key, out Type carried)) Add(go, carried, 1);
        return go.transform;
    }

    // Blanks.Supply: a component that the code asks a blank object for, its references filled before its Awake.
    static Component Supply(GameObject go, Type type)
    {
        return Blanks.Add(go, type, c => { built.Add(c); Fill(c, type, MaxDepth - 1); FillAll(); });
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
        if (EnumArrays.TryGetValue(key, out Type keys))
        {
            string[] names = Enum.GetNames(keys);
            Array screens = Array.CreateInstance(element, names.Length);
            HashSet<Type> used = new HashSet<Type>(built.Select(c => c.GetType()));
            for (int i = 0; i < names.Length; i++)
            {
                Type t = Match(names[i], element, used) ?? element;
                used.Add(t);
                GameObject go = Blanks.NewBlank(names[i], owner.transform);
                go.SetActive(false);   // shown by DisplayScreen / DisplayPopup
                screens.SetValue(Add(go, t, 1), i);
                if (HidesItselfInAwake(t)) laidOutActive.Add(go);
            }
            return screens;
        }
        bool objects = typeof(Object).IsAssignableFrom(element), structs = element.IsValueType && element.Assembly == Game;
        if (!objects && element != typeof(string) && !element.IsValueType || depth >= MaxDepth) return Array.CreateInstance(element, 0);
        Array array = Array.CreateInstance(element, ArrayLength);
        for (int i = 0; i < ArrayLength; i++)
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
