// Stand-in for MoPub's bundled MiniJSON (MoPubInternal.ThirdParty.MiniJSON): the same JSON reader/writer as Facebook.MiniJSON.

namespace MoPubInternal.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => Facebook.MiniJSON.Json.Deserialize(json);
        public static string Serialize(object obj) => Facebook.MiniJSON.Json.Serialize(obj);
    }
}
