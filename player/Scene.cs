using System.Collections.Generic;
using System.Reflection;
using Assets._GarvoVoSharedScripts.UI.MenuScreen;
using Assets.Scripts.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>Builds the scene in code: what the Unity editor's scene and prefabs would hold.</summary>
    public static class Scene
    {
        public static void Build()
        {
            Engine.Reset();
            var managers = new GameObject("Managers");
            Add<ParameterHolder>(managers, "ParameterHolder");
            Add<MovementLayerManager>(managers, "MovementLayer");
            var quality = Add<QualityManager>(managers, "Quality");
            quality.QualityObjects = new[] { Child(quality.gameObject, "QualityEffects") };

            var sound = Add<SoundManager>(managers, "Sound");
            var sources = new List<AudioSource>();
            foreach (string name in new[] { "Theme", "Credits", "Game0", "Game1", "Click" })
            {
                AudioSource source = Child(sound.gameObject, name).AddComponent<AudioSource>();
                source.loop = name != "Click";
                sources.Add(source);
            }
            SetField(sound, "sources", sources.ToArray());
            SetField(sound, "gameMusicAmount", 2);
            sound.SetDefaultValues();

            var transitions = Add<zfTransitionQueueManager>(managers, "Transitions");
            var blocker = Child(managers, "LoadingBlocker");
            blocker.AddComponent<zfUGUITweener>();
            blocker.AddComponent<LoadingBlockerManager>();

            var game = new GameObject("Game");
            Add<MainGameScreenManager>(game, "MainGameScreen");

            var canvas = new GameObject("Canvas");
            var menu = Add<MenuManager>(canvas, "Menu");
            zfUGUITweener mainMenu = Panel(menu.gameObject, "MainMenu", false);
            Text(mainMenu.gameObject, "Title", "RENRATRO - main menu");
            Switch(mainMenu.gameObject, "Music", sound.PlayMusic, sound.TogglePlayMusic);
            Switch(mainMenu.gameObject, "Sound", sound.PlaySoundFX, sound.TogglePlaySoundFX);
            Switch(mainMenu.gameObject, "Quality", quality.QualitySetting, on => quality.QualitySetting = on);
            zfUGUITweener sideBars = Panel(canvas, "SideBars", true);
            Transition(transitions, "MenuStart", mainMenu, "Enter");
            Transition(transitions, "ExitSideBars", sideBars, "Exit");

            var intro = Add<RENRATROIntroManager>(canvas, "Intro");
            intro.SideBarsImages.Add(sideBars.gameObject.AddComponent<Image>());
            intro.MenuMask.SetActive(false);
            Text(intro.ProductLogo.gameObject, "Logo", "RENRATRO");
            var next = Add<Button>(intro.ProductLogo.gameObject, "Continue");
            Text(next.gameObject, "Label", "Touch to continue");
            next.onClick.AddListener(intro.ContinueClicked);
        }

        /// <summary>A switch of the main menu: shows the setting, and a click changes it.</summary>
        private static void Switch(GameObject parent, string name, bool isOn, System.Action<bool> changed)
        {
            var toggle = Add<Toggle>(parent, name);
            toggle.isOn = isOn;
            toggle.onValueChanged.AddListener(changed);
        }

        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        private static zfUGUITweener Panel(GameObject parent, string name, bool shown)
        {
            var tweener = Add<zfUGUITweener>(parent, name);
            tweener.Shown = shown;
            return tweener;
        }

        private static Text Text(GameObject parent, string name, string text)
        {
            var t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        private static void Transition(zfTransitionQueueManager manager, string name, zfUGUITweener tweener, string transitionName)
        {
            var transition = new zfTransitionQueueManager.Transition { Name = name };
            transition.Steps.Add(new zfTransitionQueueManager.Step { Tweener = tweener, TransitionName = transitionName });
            manager.Transitions.Add(transition);
        }

        private static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
