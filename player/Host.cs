using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Runs the frame loop and does what a player's input lines ask; after each line it runs frames until the
    /// scene is idle and reports the new log lines, the sounds that started or stopped and the texts that changed.
    /// </summary>
    public class Host
    {
        public const float FrameTime = 1f / 30f;
        private const int MaxFrames = 30 * 120;

        private readonly StringWriter log = new StringWriter();
        private Dictionary<string, string> texts = new Dictionary<string, string>();
        private Dictionary<string, bool> sounds = new Dictionary<string, bool>();

        public bool Quit { get; private set; }

        public Host()
        {
            Debug.Out = log;
            Scene.Build();
        }

        /// <summary>Runs the first frames and reports what the screen shows.</summary>
        public string Start()
        {
            return Run(RunUntilIdle);
        }

        public string Step(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            switch (words[0])
            {
                case "click":
                    return Run(() => Click(string.Join(" ", words.Skip(1))));
                case "call":
                    object result = null;
                    string report = Run(() => result = Call(words[1], words.Skip(2).ToArray()));
                    return result == null ? report : (words[1] + " = " + result + "\n" + report).TrimEnd('\n');
                case "key":
                    return Run(() => Input.Press((KeyCode)Parse(words[1], typeof(KeyCode))));
                case "type":
                    return Run(() => Type(words[1], string.Join(" ", words.Skip(2))));
                case "wait":
                    return Run(() => Frames((int)(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime)));
                case "show":
                    RunUntilIdle();
                    return string.Join("\n", Visible().Select(t => t.Key + ": " + t.Value));
                case "quit":
                    Quit = true;
                    return Run(Engine.Quit);
                default:
                    return "Unknown input. Use: click <object path>, key <KeyCode>, type <input field path> <text>, call <Component>.<Method> [args], show, wait <seconds>, quit";
            }
        }

        /// <summary>Does the action as an input line would, runs frames until the scene is idle and reports what changed.</summary>
        public string Run(Action action)
        {
            try
            {
                action();
                RunUntilIdle();
            }
            catch (ArgumentException e) when (e.TargetSite?.DeclaringType == typeof(Host))
            {
                // The input line asked for what cannot be done: said in one line.
                log.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return Report();
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < Math.Max(1, count); i++)
            {
                Engine.Frame(FrameTime);
            }
        }

        /// <summary>
        /// Runs frames until no coroutine runs and the message manager has no command queued or running, then one idle frame,
        /// in which the message manager does its idle work (an online game's finished turn goes to the server).
        /// </summary>
        private static void RunUntilIdle()
        {
            Engine.Frame(FrameTime);
            for (int i = 0; i < MaxFrames && (Engine.Busy || !MessageManager.Instance.AreQueuesEmpty() || AIThinking()); i++)
            {
                Engine.Frame(FrameTime);
            }
            Engine.Frame(FrameTime);
        }

        /// <summary>
        /// While the game waits for an AI seat's decision (the seat of the pending action, else the current player's), waits
        /// up to a minute for the AI's answer (it decides on a worker thread); true when it did.
        /// </summary>
        private static bool AIThinking()
        {
            var data = GameHolder.Instance.CurrentGameGuid == Guid.Empty ? null : GameHolder.Instance.GetCurrentGameData();
            bool waited = false;
            for (int i = 0; i < 6000 && data != null && data.Data.GamePhase != GamePhases.GameFinished && MessageManager.Instance.AreQueuesEmpty()
                && data.AiPlayers.Contains(data.Data.RoundDescription.ActionToComplete != null ? data.Data.RoundDescription.CurrentPlayerID : data.Data.CurrentPlayer); i++)
            {
                Thread.Sleep(10);
                waited = true;
            }
            return waited;
        }

        private static void Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null || !Seen(go.transform))
            {
                throw new ArgumentException("Not on screen: " + path);
            }
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
            if (button != null && !button.interactable)
            {
                throw new ArgumentException("Not available now: " + path);
            }
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
            }
            else if (handler != null)
            {
                handler.OnPointerClick(new PointerEventData(EventSystem.current));
            }
            else
            {
                throw new ArgumentException(path + " cannot be clicked");
            }
        }

        /// <summary>Types text into an input field on screen, as a person types and then leaves the field.</summary>
        private static void Type(string path, string text)
        {
            GameObject go = GameObject.Find(path);
            InputField field = go == null || !Seen(go.transform) ? null : go.GetComponent<InputField>();
            if (field == null)
            {
                throw new ArgumentException("No input field on screen: " + path);
            }
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        private static object Call(string target, string[] args)
        {
            string[] parts = target.Split('.');
            Type type = typeof(SoundManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
            Component component = type == null ? null : (Component)UnityEngine.Object.FindObjectOfType(type);
            if (component == null)
            {
                throw new ArgumentException("No active " + parts[0]);
            }
            MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length >= args.Length
                && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (method == null)
            {
                throw new ArgumentException(parts[0] + " has no method " + parts[1] + " taking " + args.Length + " arguments");
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            return method.Invoke(component, values);
        }

        private static object Parse(string text, Type type)
        {
            object value = null;
            if (type.IsEnum && !Enum.TryParse(type, text, true, out value))
            {
                throw new ArgumentException("Unknown " + type.Name + ": " + text);
            }
            return value ?? Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        private static bool Seen(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                zfUGUITweener tweener = t.GetComponent<zfUGUITweener>();
                if (tweener != null && !tweener.Shown)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The texts a person sees: active, and in no panel that has moved out. Objects of one name under one parent (e.g.
        /// the tiles of a list) share a path: their texts are joined with " | ", and a click on the path takes the first.
        /// </summary>
        public static Dictionary<string, string> Visible()
        {
            return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => Seen(t.transform) && t.text.Length > 0)
                .Select(t => new KeyValuePair<string, string>(PathOf(t.transform), t.text))
                .Concat(UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => Seen(t.transform))
                    .Select(t => new KeyValuePair<string, string>(PathOf(t.transform), t.isOn ? "[on]" : "[off]")))
                .GroupBy(t => t.Key).ToDictionary(g => g.Key, g => string.Join(" | ", g.Select(t => t.Value)));
        }

        private string Report()
        {
            var report = new StringBuilder(log.ToString());
            log.GetStringBuilder().Clear();
            Dictionary<string, bool> nowSounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().GroupBy(s => s.name).ToDictionary(g => g.Key, g => g.Any(s => s.isPlaying));
            foreach (var s in nowSounds.Where(s => sounds.TryGetValue(s.Key, out bool was) ? was != s.Value : s.Value))
            {
                report.AppendLine("sound: " + s.Key + (s.Value ? " plays" : " stops"));
            }
            sounds = nowSounds;
            Dictionary<string, string> nowTexts = Visible();
            foreach (var t in nowTexts.Where(t => !texts.TryGetValue(t.Key, out string was) || was != t.Value))
            {
                report.AppendLine(t.Key + ": " + t.Value);
            }
            foreach (string gone in texts.Keys.Where(k => !nowTexts.ContainsKey(k)))
            {
                report.AppendLine(gone + ": (gone)");
            }
            texts = nowTexts;
            return report.ToString().TrimEnd('\n');
        }
    }
}
