// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON): JSON text to and from Dictionary<string, object>, List<object>, string, long, double, bool and null; hands the parsing and writing on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Parses JSON text; null for empty or malformed text, as MiniJSON answers.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                    return ToPlain(JToken.ReadFrom(reader));
            }
            catch (JsonException) { return null; }
        }

        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                case JTokenType.Integer:
                    return ((JValue)token).Value is System.Numerics.BigInteger big ? (object)(double)big : (long)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return (string)token;
            }
        }
    }
}
