// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and UnityEngine.Networking's UnityWebRequest, handing each request to StubHost.Web.Send.
using System;
using System.Collections.Generic;
using System.Text;
using StubHost;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value ?? ""; }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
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
        public float progress { get { return isDone ? 1f : 0f; } }
        public string text { get { return response == null ? "" : response.Text ?? ""; } }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
        public Dictionary<string, string> responseHeaders { get { return response == null ? new Dictionary<string, string>() : response.Headers; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, "GET", null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, "POST", form.data, form.headers, form.fields) { }
        public WWW(string url, byte[] postData) : this(url, "POST", postData, null, null) { }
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

        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) { if (response != null && !string.IsNullOrEmpty(response.Text)) tex.LoadImage(bytes); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal string body = "";
        public string text { get { return body; } }
        public byte[] data { get { return Encoding.UTF8.GetBytes(body); } }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler { internal byte[] payload; public byte[] data { get { return payload; } } public string contentType { get; set; } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, string> form;
        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public UploadHandler uploadHandler { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public int timeout { get; set; }

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "POST") { uploadHandler = new UploadHandlerRaw(formData.data), form = formData.fields };
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "POST") { uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) };
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }
        public static UnityWebRequest Put(string uri, string bodyData) { return new UnityWebRequest(uri, "PUT") { uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")) }; }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, "PUT") { uploadHandler = new UploadHandlerRaw(bodyData) }; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            StubHost.WebRequest req = new StubHost.WebRequest { Method = method ?? "GET", Url = url, Body = uploadHandler?.data };
            foreach (KeyValuePair<string, string> h in headers) req.Headers[h.Key] = h.Value;
            if (form != null) foreach (KeyValuePair<string, string> f in form) req.Form[f.Key] = f.Value;
            StubHost.WebResponse r = WebCall.Send(req, out string err);
            error = err;
            isNetworkError = r == null;
            responseCode = r == null ? 0 : r.Status;
            if (downloadHandler != null) downloadHandler.body = r == null ? "" : r.Text ?? "";
            isDone = true;
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        public void Dispose() { }
    }
}
