// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): no token arrives unless a test sends one with SendToken, and no push arrives.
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
        public static bool TokenRegistrationOnInitEnabled { get; set; }

        /// <summary>Test hook: the registration service hands the app a token.</summary>
        public static void SendToken(string token) => TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
    }
}
