// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): once the app turns on token registration, the device's token arrives on a
// later frame, as the SDK hands it at start; no push arrives unless a test sends one with SendMessage (or another token with SendToken).
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public sealed class FirebaseNotification
    {
        public string Title { get; set; }
        public string Body { get; set; }
    }

    public sealed class FirebaseMessage
    {
        public string From { get; set; }
        public string MessageId { get; set; }
        public string MessageType { get; set; }
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public FirebaseNotification Notification { get; set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
        public TokenReceivedEventArgs(string token) { Token = token; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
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
            set { tokenRegistration = value; if (value) SdkNextFrame.Post(() => SendToken(DeviceToken)); }
        }

        /// <summary>Test hook: the registration service hands the app a token.</summary>
        public static void SendToken(string token) => TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));

        /// <summary>Test hook: a push message arrives.</summary>
        public static void SendMessage(FirebaseMessage message) => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
    }
}
