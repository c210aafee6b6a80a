// Stand-in for the game server's storage: what the server keeps (accounts, games, notifications, replays, ...) as one
// JSON file per record, under <GAME_SERVER_DIR>/<kind>/<id>.json, so that start programs with two data folders (two
// devices) share one server. Records keep their concrete types ($type), as signals of several kinds travel in them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace Net.Net
{
    public static class ServerStore
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>The server's folder (the setting GAME_SERVER_DIR).</summary>
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("GAME_SERVER_DIR"); }
        }

        /// <summary>Whether the server can be reached: its folder is there.</summary>
        public static bool Reachable
        {
            get { return !string.IsNullOrEmpty(Folder) && Directory.Exists(Folder); }
        }

        /// <summary>The account this client signed in with (the hubs answer for it).</summary>
        public static Guid SignedIn { get; set; }

        public static T Read<T>(string kind, Guid id) where T : class
        {
            string path = Path(kind, id);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path), settings) : null;
        }

        public static List<T> All<T>(string kind) where T : class
        {
            string dir = System.IO.Path.Combine(Folder, kind);
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*.json").Select(f => JsonConvert.DeserializeObject<T>(File.ReadAllText(f), settings)).ToList()
                : new List<T>();
        }

        public static void Write(string kind, Guid id, object record)
        {
            string path = Path(kind, id);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            string temp = path + "." + Guid.NewGuid() + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(record, typeof(object), settings));
            File.Move(temp, path, true);
        }

        public static void Delete(string kind, Guid id)
        {
            if (File.Exists(Path(kind, id)))
            {
                File.Delete(Path(kind, id));
            }
        }

        /// <summary>Reads the record (a new one when there is none), changes it and writes it back, one client at a time.</summary>
        public static T Change<T>(string kind, Guid id, Action<T> change) where T : class, new()
        {
            using (Lock())
            {
                T record = Read<T>(kind, id) ?? new T();
                change(record);
                Write(kind, id, record);
                return record;
            }
        }

        /// <summary>Holds the server's lock file open while the clients of other processes wait.</summary>
        public static IDisposable Lock()
        {
            Directory.CreateDirectory(Folder);
            for (int tries = 0; ; tries++)
            {
                try
                {
                    return new FileStream(System.IO.Path.Combine(Folder, ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (tries < 200)
                {
                    Thread.Sleep(10);
                }
            }
        }

        private static string Path(string kind, Guid id)
        {
            return System.IO.Path.Combine(Folder, kind, id + ".json");
        }
    }
}
