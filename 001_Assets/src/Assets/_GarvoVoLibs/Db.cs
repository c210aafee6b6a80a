using System;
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
    }
}
