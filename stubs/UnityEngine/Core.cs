// Stand-in for the Unity engine: value types, time, logging, PlayerPrefs, attributes and the plain components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may redirect it.</summary>
        public static TextWriter Out = Console.Error;

        public static void Log(object message)
        {
            Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Out.WriteLine("Exception: " + exception);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Application
    {
        /// <summary>GAME_DATA_DIR, or a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".renratro");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    /// <summary>Preferences kept as "key=value" lines in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        private static Dictionary<string, string> Load()
        {
            var prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return Load().TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    /// <summary>Plays a sound: there is no audio device, so playing is a state that lasts until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads assets from a Resources folder beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file))
            {
                return null;
            }
            return new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }
}
