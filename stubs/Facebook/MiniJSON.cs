// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON): writes Dictionary<string, object>, List<object>, string, long, double, bool and null as JSON text; hands the writing on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);
    }
}
