// Stand-in for the Unity engine (UnityEngine): the device's Java bridge (calls nothing, answers defaults; the game's native helper
// answers its network and location requests), Social.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    // No Java runs here: calls do nothing and answer default(T); a Java object asked for is another such object, and the
    // game's native helper's question about the network is answered from the device's state. Its location request (object
    // and method to answer) is answered on a later frame with "None": the device has no location fix.
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Func<object>> DeviceState = new Dictionary<string, Func<object>>
        {
            ["isInternetOn"] = () => Application.internetReachability != NetworkReachability.NotReachable,
        };
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "getTheLocationByNetworkProvider") SdkNextFrame.Post(() => StubHost.Loop.SendMessage((string)args[0], (string)args[1], "None"));
        }
        public T Call<T>(string methodName, params object[] args)
        {
            return DeviceState.TryGetValue(methodName, out Func<object> state) ? (T)state() : Answer<T>();
        }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
        static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // The social platform in use; by default a local one on which sign-in fails (a vendor stand-in may set Active).
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class LocalPlatform : ISocialPlatform
    {
        class User : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
            public bool authenticated { get { return false; } }
        }
        readonly User user = new User();
        public ILocalUser localUser { get { return user; } }
    }
}
