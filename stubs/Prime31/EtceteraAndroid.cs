// Stand-in for Prime31's Etcetera plugin (Prime31.EtceteraAndroid): the e-mail composer records what it would open in EmailsComposed.
using System.Collections.Generic;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        /// <summary>A composed e-mail, as the composer would open it.</summary>
        public sealed class Email
        {
            public string To, Subject, Body;
            public bool IsHtml;
        }

        public static readonly List<Email> EmailsComposed = new List<Email>();

        public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
        {
            EmailsComposed.Add(new Email { To = toAddress, Subject = subject, Body = text, IsHtml = isHTML });
        }
    }
}
