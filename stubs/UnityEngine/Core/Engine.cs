// Stand-in for the Unity engine (UnityEngine): Time, Application, SystemInfo, Screen, QualitySettings, Handheld, Debug, attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using StubHost;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    // Time, advanced by StubHost.Loop.Frame.
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Returns the raw deltaTime with no smoothing, unlike Unity, which averages it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return scale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = Math.Min(dt, 1f / 3f) * scale;
            unscaledTime += dt;
            // Grows by the simulated frame step, not by wall-clock time as in Unity, so it stays
            // in step with unscaledTime.
            realtimeSinceStartup += dt;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void ResetTime()
        {
            scale = 1f;
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get { string p = Paths.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
        public static RuntimePlatform platform { get { return Device.Platform; } }
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return Device.Reachability; } }
        public static int targetFrameRate { get; set; } = -1;
        // Nothing opens: the address is logged.
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit()
        {
            Device.QuitRequested = true;
            Loop.Broadcast("OnApplicationQuit");
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Device.UniqueId; } }
        public static int systemMemorySize { get { return Device.MemoryMB; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static readonly string[] names = { "Lowest", "Low", "Medium", "High" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
    }

    public static class Handheld
    {
        // No motor: counted in StubHost.Device.Vibrations.
        public static void Vibrate() { Device.Vibrations++; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    // A phone screen of a fixed size; width and height swap when the orientation turns to landscape.
    public static class Screen
    {
        static ScreenOrientation current = ScreenOrientation.Portrait;
        static bool Landscape { get { return current == ScreenOrientation.LandscapeLeft || current == ScreenOrientation.LandscapeRight; } }
        public static int width { get { return Landscape ? Device.ScreenHeight : Device.ScreenWidth; } }
        public static int height { get { return Landscape ? Device.ScreenWidth : Device.ScreenHeight; } }
        /// <summary>
        /// Always the whole screen here, while Unity reports a smaller area on devices with notches
        /// or rounded corners.
        /// </summary>
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        // AutoRotation lets the device keep the way it is held; the answer is the orientation in effect.
        public static ScreenOrientation orientation
        {
            get { return current; }
            set { if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown) current = value; }
        }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        internal static void ResetState() { current = ScreenOrientation.Portrait; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger { bool logEnabled { get; set; } }

    public class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    // Debug output goes to the console (stderr for errors).
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        static void Write(LogType type, object message)
        {
            if (!unityLogger.logEnabled || Device.Quiet) return;
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text);
        }
    }

    // Attributes: markers only.
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here, so m_Type1 and m_Type2 stay null and
        /// AddComponent adds at most one required type. Unity also has constructors for two and
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class ImageEffectTransformsToLDR : Attribute { }
}
