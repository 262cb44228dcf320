// The start: plays Unity's part. Loads scene 0, runs the frame loop, and reads commands from standard input, one a line:
//   Class.Method [args]   calls the public handler a button would call (e.g. MainScreen.Settings)
//                         (`Pack.UnlockPack n`: slot n's button on the pack screen)
//   swipe x1 y1 x2 y2 ... a finger moved across the screen through the points over 0.2 seconds (no frames run after it)
//   key Escape            a key pressed for one frame (Escape is the phone's back button)
//   type Class.field text an input field typed into, or a toggle set (true/false)
//   press Class.field     the button that the class's field names pressed (its listeners run, those the code added too)
//   wait [seconds]        runs frames
// After each command it prints the active screen and popups and the texts shown on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StubHost;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float Dt = 1f / 30f;
    static int reported;

    public static int Main(string[] args)
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Command(line));
        }
        RunUntilWaiting();
        Console.WriteLine(Show());
        // The player leaves the game, as a phone pauses and closes it (the game saves its progress there).
        Loop.Broadcast("OnApplicationPause", true);
        Loop.Broadcast("OnApplicationQuit");
        return 0;
    }

    // Starts the game as Unity does: scene 0, then frames until it waits for the player.
    public static void Start()
    {
        Device.Platform = RuntimePlatform.Android;   // the phone that the game was built for
        Scenes.Names.Clear();
        Scenes.Names.AddRange(SceneBuilder.SceneNames);
        Scenes.Build = SceneBuilder.Build;
        SceneBuilder.RegisterPrefabs();
        Scenes.Load(0);
        RunUntilWaiting();
    }

    // Runs frames until what the screen shows has stayed the same for three seconds (at most a minute).
    public static void RunUntilWaiting()
    {
        string last = null;
        int same = 0;
        for (int i = 0; i < 60 * 30 && same < 3 * 30; i++)
        {
            Loop.Frame(Dt);
            string now = Show();
            same = now == last ? same + 1 : 0;
            last = now;
        }
    }

    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Loop.Run((int)((words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f) / Dt), Dt);
                return Show();
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                InputFeed.Keys.Add(key);
                Loop.Frame(Dt);
                InputFeed.Keys.Remove(key);
                break;
            case "swipe":
                float[] p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                for (int i = 0; i <= 6; i++)
                {
                    float along = i / 6f * (p.Length / 2 - 1);   // along the points given, one after another
                    int k = Math.Min((int)along, p.Length / 2 - 2);
                    Vector2 at = Vector2.Lerp(new Vector2(p[2 * k], p[2 * k + 1]), new Vector2(p[2 * k + 2], p[2 * k + 3]), along - k);
                    InputFeed.Touch(0, at, i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved);
                    InputFeed.MousePosition = at;
                    InputFeed.MouseButtons[0] = i < 6;
                    Loop.Frame(Dt);
                }
                return Show();   // at once: a rally's next swipe may be due within a second
            case "leave":   // the phone takes the game's focus (a call, the home button), as Unity tells the game
                Loop.Broadcast("OnApplicationFocus", false);
                Loop.Broadcast("OnApplicationPause", true);
                break;
            case "return":   // and gives it back
                Loop.Broadcast("OnApplicationPause", false);
                Loop.Broadcast("OnApplicationFocus", true);
                break;
            case "type":
                string typed = TypeInto(words[1], line.Trim().Substring(line.Trim().IndexOf(words[1]) + words[1].Length).Trim());
                if (typed != null) return typed;
                break;
            case "press":
                string pressed = Press(words[1]);
                if (pressed != null) return pressed;
                break;
            default:
                string error = Click(words[0], words.Skip(1).ToArray());
                if (error != null) return error;
                break;
        }
        Loop.Run(60, Dt);
        return Show();
    }

    // Calls Class.Method on the game's object that carries the class (an active one first), as its button would.
    public static string Click(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) return "unknown command: " + target;
        Type type = typeof(GameManager).Assembly.GetType(target.Substring(0, dot));
        if (type == null) return "no class " + target.Substring(0, dot);
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Count(a => !a.IsOptional) <= args.Length
                                 && m.GetParameters().Length >= args.Length);
        if (method == null) return "no handler " + target;
        object owner = null;
        if (!method.IsStatic)
        {
            List<Component> all = Loop.AllObjects().SelectMany(g => g.GetComponents(type)).ToList();
            owner = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
            if (owner == null) return "nothing in the scene carries " + type.Name;
        }
        // A pack slot's button calls its own Pack with the slot's index: `Pack.UnlockPack n` presses slot n of the pack screen.
        if (owner is Pack && GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] is PacksUnlockScreen packs && args.Length > 0)
            owner = packs.PackSpaces[int.Parse(args[0])].GetComponent<Pack>();
        ParameterInfo[] ps = method.GetParameters();
        object[] values = ps.Select((a, i) => i < args.Length ? Convert(args[i], a.ParameterType) : a.DefaultValue).ToArray();
        try { method.Invoke(owner, values); }
        catch (TargetInvocationException e) { Loop.Errors.Add(e.InnerException); Debug.LogException(e.InnerException); }
        return null;
    }

    // Types text into an input field, or sets a toggle on/off ("true"/"false"), that Class.field names on the game's object.
    public static string TypeInto(string target, string text)
    {
        string error = FieldValue(target, out object value);
        if (error != null) return error;
        if (value is InputField input) input.text = text;
        else if (value is Toggle toggle) toggle.isOn = bool.Parse(text);
        else return "not an input field or toggle: " + target;
        return null;
    }

    // Presses the button that Class.field names on the game's object: its onClick runs the listeners that the layout or the code added.
    public static string Press(string target)
    {
        string error = FieldValue(target, out object value);
        if (error != null) return error;
        if (!(value is Button button)) return "not a button: " + target;
        try { button.onClick.Invoke(); }
        catch (Exception e) { Loop.Errors.Add(e); Debug.LogException(e); }
        return null;
    }

    // What Class.field holds on the game's object that carries the class (an active one first).
    static string FieldValue(string target, out object value)
    {
        value = null;
        int dot = target.LastIndexOf('.');
        Type type = dot < 0 ? null : typeof(GameManager).Assembly.GetType(target.Substring(0, dot));
        FieldInfo field = type?.GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field == null) return "no field " + target;
        List<Component> all = Loop.AllObjects().SelectMany(g => g.GetComponents(type)).ToList();
        Component owner = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
        if (owner == null) return "nothing in the scene carries " + type.Name;
        value = field.GetValue(owner);
        return null;
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // What a person would see: the scene, the active screen and popups, and the texts shown on each.
    public static string Show()
    {
        // Exceptions that the game's code threw (and the loop caught, as Unity does) go to standard error.
        for (; reported < Loop.Errors.Count; reported++) Console.Error.WriteLine("Exception: " + Loop.Errors[reported]);
        var lines = new List<string> { "scene: " + Scenes.ActiveName };
        ScreenManager screens = GameManager.Screeninstance;
        if (screens != null && screens && screens.CurrentScreen >= 0)
            lines.Add("screen: " + typeof(ScreenManager.ScreenName).GetFields().First(f => f.IsStatic && (int)f.GetValue(null) == screens.CurrentScreen).Name);   // (not its other names)
        else
            foreach (Screens s in Loop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Screens>()))
                lines.Add("screen: " + s.GetType().Name + ", showing " + string.Join(", ", s.GetType().GetFields()
                    .Select(f => f.GetValue(s) as GameObject).Where(g => g != null && g.activeInHierarchy).Select(g => g.name)));
        PopupManager popups = GameManager.PopUpinstance;
        if (popups != null && popups && popups.PopupArray != null)
            foreach (Popup p in popups.PopupArray)
                if (p != null && p && p.gameObject.activeInHierarchy) lines.Add("popup: " + p.name);
        foreach (Component text in Loop.AllObjects().Where(g => g.activeInHierarchy)
                     .SelectMany(g => g.GetComponents<Component>()).Where(c => c is Text || c is TMPro.TMP_Text || c is InputField))
        {
            string value = text is Text t ? t.text : text is InputField f ? f.text : ((TMPro.TMP_Text)text).text;
            Transform owner = Owner(text.transform);
            if (!((Behaviour)text).enabled || string.IsNullOrWhiteSpace(value) || owner == null) continue;
            lines.Add("  " + owner.name + "/" + text.name + ": " + value.Replace("\n", " "));
        }
        return string.Join(Environment.NewLine, lines);
    }

    // The screen or popup (or the tutorial's overlay) that a text stands on.
    static Transform Owner(Transform t)
    {
        for (Transform p = t; p != null; p = p.parent)
            if (p.GetComponents<Screens>().Length + p.GetComponents<Popup>().Length + p.GetComponents<OnBoarding>().Length > 0) return p;   // (GetComponent would supply one on a blank)
        return null;
    }
}
