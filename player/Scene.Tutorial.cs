using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The tutorials: the main menu's Tutorial button moves the menu out and starts tutorial 0 on the game screen; the tabs
        /// of the score table and the round scorings (keys H, M); the cult board's Close; the faction card's back side (a click
        /// on it turns it back); the tutorial's speech panel (text, progress, Next) and its pointers (one under Animations per
        /// Start...Animation, its text naming what it points at, shown while the step switches it on; a tap on it is a tap on
        /// what it points at).
        /// </summary>
        private static void Tutorial(zfUGUITweener mainMenu, zfTransitionQueueManager transitions)
        {
            Button(mainMenu.gameObject, "Tutorial", () => transitions.Play("ToLoadingScreen", () => MessageManager.Instance.DisplayStartTutorial(0)));
            Transition(transitions, "ToLoadingScreen", mainMenu, "Exit");
            GameObject hud = Object.FindObjectOfType<MainGameScreenManager>().gameObject;
            Button(hud, "ScoresButton", Object.FindObjectOfType<ScoresManager>().ScoresManagerClicked, "Scores");
            Button(hud, "RoundBonusButton", Object.FindObjectOfType<RoundBonusManager>().RoundBonusClicked, "Round scorings");
            var cults = hud.GetComponentInChildren<CultsManager>();
            Button(cults.gameObject, "Close", cults.CloseClicked);
            var race = hud.GetComponentInChildren<RaceViewManager>();
            race.ShippingText.transform.SetParent(race.BackSide.transform);
            race.ShovelCostText.transform.SetParent(race.BackSide.transform);
            race.BackSide.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(race.SideClicked);
            race.BackSide.SetActive(false);
            Button(race.gameObject, "SwitchSide", race.SideClicked, "Turn");
            var tutorial = hud.GetComponentInChildren<TutorialScreenManager>();
            Text(tutorial.NextButton.gameObject, "Label", "Next");
            foreach (string name in typeof(TutorialScreenManager).GetMethods().Select(m => Regex.Match(m.Name, "^Start?(.+)Animation$"))
                .Where(m => m.Success).Select(m => m.Groups[1].Value).Append("CultTabReminder"))
            {
                GameObject pointer = Child(tutorial.Animations.gameObject, name);
                pointer.SetActive(false);
                pointer.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(tutorial.PointerClicked);
                Text(pointer, "Label", "<- " + name);
            }
        }
    }
}
