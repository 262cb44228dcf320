// Stand-in plumbing: what the Unity stand-in's WWW hands a request to.
// stubs/Backend answers it (Web.Send); a null answer means the address is not reached, as offline.
using System.Collections.Generic;

namespace StubHost
{
    public class WebRequest
    {
        public string Method = "GET";
        public string Url;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public byte[] Body;
    }

    public class WebResponse
    {
        public long Status = 200;
        public string Text = "";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
    }
}
