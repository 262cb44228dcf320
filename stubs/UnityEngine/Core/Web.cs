// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, handing each request to StubHost.Web.Send.
using System;
using System.Collections.Generic;
using System.Text;
using StubHost;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        /// <summary>
        /// A repeated field name replaces the earlier value here; Unity's WWWForm keeps both
        /// fields.
        /// </summary>
        public void AddField(string fieldName, string value) { fields[fieldName] = value ?? ""; }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, string> f in fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
    }

    internal static class WebCall
    {
        // Sends at once; null (no answer, or the device offline) fails as offline does.
        internal static WebResponse Send(WebRequest request, out string error)
        {
            WebResponse r = Device.Reachability == NetworkReachability.NotReachable ? null : Web.Send(request);
            // The phone's connectivity probe: an empty 204 while the device's network is on.
            if (r == null && Device.Reachability != NetworkReachability.NotReachable && request.Url != null && request.Url.EndsWith("/generate_204"))
                r = new WebResponse { Status = 204 };
            if (r == null) error = "Cannot resolve destination host";
            else if (r.Status >= 400) error = r.Status + " " + (System.Net.HttpStatusCode)(int)r.Status;
            else error = null;
            return r;
        }
    }

    // The request is answered when it is made, so a coroutine that yields it goes on in the next frame.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        WebResponse response;
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public string text { get { return response == null ? "" : response.Text ?? ""; } }
        /// <summary>
        /// These bytes are the response text encoded again as UTF-8, not the raw body that Unity
        /// gives, so binary content such as image data does not come through unchanged.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, "GET", null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, "POST", form.data, form.headers, form.fields) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, "POST", postData, headers, null) { }

        WWW(string url, string method, byte[] body, Dictionary<string, string> headers, Dictionary<string, string> form)
        {
            this.url = url;
            WebRequest req = new WebRequest { Method = method, Url = url, Body = body };
            if (headers != null) foreach (KeyValuePair<string, string> h in headers) req.Headers[h.Key] = h.Value;
            if (form != null) foreach (KeyValuePair<string, string> f in form) req.Form[f.Key] = f.Value;
            response = WebCall.Send(req, out string err);
            error = err;
            isDone = true;
        }

        public void LoadImageIntoTexture(Texture2D tex) { if (response != null && !string.IsNullOrEmpty(response.Text)) tex.LoadImage(bytes); }
        public void Dispose() { }
    }
}
