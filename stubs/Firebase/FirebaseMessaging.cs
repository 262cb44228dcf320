// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): once the app turns on token registration, the device's token arrives on a
// later frame, as the SDK hands it at start; no push arrives.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public sealed class FirebaseMessage
    {
        public string From { get; set; }
        public string MessageType { get; set; }
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
        public TokenReceivedEventArgs(string token) { Token = token; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        // The token that the messaging service gave this app on this device.
        public static readonly string DeviceToken = "fcm-" + Guid.NewGuid().ToString("N");
        static bool tokenRegistration;
        public static bool TokenRegistrationOnInitEnabled
        {
            get => tokenRegistration;
            set { tokenRegistration = value; if (value) SdkNextFrame.Post(() => TokenReceived?.Invoke(null, new TokenReceivedEventArgs(DeviceToken))); }
        }
    }
}
