// Stand-in for the AWS SDK's copy of LitJson (ThirdParty.Json.LitJson): hands on to the LitJson package.
namespace ThirdParty.Json.LitJson
{
    // Every node of a parsed text is of this type; its members are LitJson's.
    public class JsonData : global::LitJson.JsonData
    {
        public JsonData() { }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json) => (JsonData)global::LitJson.JsonMapper.ToWrapper(() => new JsonData(), json);
    }
}
