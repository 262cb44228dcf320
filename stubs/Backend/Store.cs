// Stand-in for the game's server data (behind the AWS stand-in and the web backend stand-in): one JSON file that both keep.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubHost
{
    public static class ServerData
    {
        public const string FileName = "game-server.json";
        public static readonly object Lock = new object();
        static JObject root;
        static string loadedFrom;

        // Kept beside PlayerPrefs, in the folder of Application.persistentDataPath.
        public static string Folder => Paths.PersistentDataPath;

        public static string FilePath => Path.Combine(Folder, FileName);

        // The whole store (a new one starts from ServerSeed); read again from the file when the folder has changed (a test's own folder).
        static JObject Root
        {
            get
            {
                string path = FilePath;
                if (root == null || path != loadedFrom)
                {
                    root = JObject.Parse(File.Exists(path) ? File.ReadAllText(path) : ServerSeed.Json); // a new store holds the seed
                    loadedFrom = path;
                }
                return root;
            }
        }

        // The object at that path of names, made on first use. Callers hold Lock.
        public static JObject Section(params string[] names)
        {
            JObject o = Root;
            foreach (string name in names)
            {
                if (!(o[name] is JObject next)) o[name] = next = new JObject();
                o = next;
            }
            return o;
        }

        public static void Save()
        {
            lock (Lock)
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(FilePath, Root.ToString(Formatting.Indented));
            }
        }

        // A fresh id of the form the services hand out.
        public static string NewId() => Guid.NewGuid().ToString();
    }
}
