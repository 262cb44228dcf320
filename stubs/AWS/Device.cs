// Stand-in for the AWS Mobile SDK for Unity's storage on the phone: the identity id it keeps per pool and the datasets' local records, in a file of the phone's data folder (beside PlayerPrefs), apart from the server's data, so a reinstall loses them.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StubHost;

namespace Amazon.Runtime.Internal
{
    internal static class DeviceData
    {
        internal const string FileName = "aws-sdk-device.json";
        static JObject root;
        static string loadedFrom;

        static string FilePath => Path.Combine(Paths.PersistentDataPath, FileName);

        // The object at that path of names, made on first use; read again when the folder has changed. Callers hold ServerData.Lock.
        internal static JObject Section(params string[] names)
        {
            if (root == null || loadedFrom != FilePath)
            {
                root = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                loadedFrom = FilePath;
            }
            return names.Aggregate(root, (o, name) => o[name] as JObject ?? (JObject)(o[name] = new JObject()));
        }

        internal static void Save()
        {
            lock (ServerData.Lock)
            {
                Directory.CreateDirectory(Paths.PersistentDataPath);
                File.WriteAllText(FilePath, Section().ToString(Formatting.Indented));
            }
        }
    }
}
