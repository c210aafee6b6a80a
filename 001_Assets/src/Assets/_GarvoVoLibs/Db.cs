using System;
using System.IO;
using Promises;
using UnityEngine;

namespace _GarvoVoLibs
{
    /// <summary>The company's log: writes to the engine's log.</summary>
    public static class Db
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }

        public static void LogException(string message, Exception e)
        {
            Debug.LogError(message + " " + e);
        }

        /// <summary>
        /// Files a bug report with the game it is about; there is no log server, so it is kept under the data folder
        /// (bugreports/) and the promise gives the report's path.
        /// </summary>
        public static Promise<string> TryUploadLog(Guid gameId, string text, string gamePrefix, bool silent)
        {
            var def = new Deferred<string>();
            try
            {
                string dir = Path.Combine(Application.persistentDataPath, "bugreports");
                Directory.CreateDirectory(dir);
                string path = Path.Combine(dir, gamePrefix + "_" + DateTime.UtcNow.Ticks + ".txt");
                File.WriteAllText(path, "Game: " + gameId + Environment.NewLine + text);
                def.Resolve(path);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }
            return def.Promise();
        }
    }
}
