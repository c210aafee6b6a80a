using System;
using Net.Net;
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

        /// <summary>Uploads a bug report of this device's account with the game it is about to the company's log server (the server stand-in).</summary>
        public static Promise<string> TryUploadLog(Guid gameId, string text, string gamePrefix, bool silent)
        {
            return BugReports.Upload(LocalAccount.Id, gameId, text, gamePrefix);
        }
    }
}
