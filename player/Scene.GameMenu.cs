using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The game menu (the game screen's Menu button moves it in and out; each of its buttons closes it first): back to
        /// the main menu or to the running games, give up, take back the turn, rate (hidden once rated, also at the next
        /// start). The console's take-back button. The main menu's running games: a list panel (a row per game) with Back.
        /// </summary>
        private static void GameMenu(GameObject menu, zfUGUITweener mainMenu, zfTransitionQueueManager transitions)
        {
            var main = Object.FindObjectOfType<MainGameScreenManager>();
            Button(main.gameObject, "MenuButton", () => main.MenuClicked(), "Menu");
            GameObject panel = main.MenuTweener.gameObject;
            foreach (var (name, clicked, label) in new (string, System.Action, string)[] { ("ToMainMenu", main.ToMainMenuClicked, "Main menu"),
                ("ToRunningGames", main.ToRunningGamesClicked, "Running games"), ("Surrender", main.SurrenderClicked, "Give up"),
                ("Revert", main.RevertToLastStadium, "Take back the turn"), ("Rate", main.RateUsClicked, "Rate us") })
            {
                Button(panel, name, () => main.MenuClicked(true), label).onClick.AddListener(() => clicked());
            }
            GameObject rate = panel.transform.Find("Rate").gameObject;
            foreach (Button rated in new[] { rate.GetComponent<Button>(), main.RateMeButton.GetComponent<Button>() })
            {
                rated.onClick.AddListener(() => rate.SetActive(false));
            }
            rate.SetActive(PlayerPrefs.GetInt("ShowRate", 1) != 3);
            Text(LeftSideConsoleManager._.RevertButton.gameObject, "Label", "Back to the turn's start");

            zfUGUITweener running = Panel(menu, "Running", false);
            var list = running.gameObject.AddComponent<RunningGamesManager>();
            list.Container = Child(running.gameObject, "Games").transform;
            list.GamePrefab = Add<Button>(menu.transform.Find("Prefabs").gameObject, "Game").gameObject;
            Text(list.GamePrefab, "Label", "");
            Button(running.gameObject, "Back", () => transitions.Play("MenuStart"));
            Button(mainMenu.gameObject, "RunningGames", () => MenuScreenManager.Instance.RunningClicked(), "Running games");
            Transition(transitions, "MenuRunning", mainMenu, "Exit");
            Transition(transitions, "MenuRunning", running, "Enter");
            Transition(transitions, "MenuStart", running, "Exit");
            Transition(transitions, "PlayStart", running, "Exit");
        }
    }
}
