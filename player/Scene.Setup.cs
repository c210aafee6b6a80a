using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The new game and its end. The new-game screen's map dropdown (its value shown as a label; a button per map under it
        /// sets it) in step with the two map switches, and the shuffle switch kept as Start keeps it. For Fire &amp; Ice: the
        /// scoring pictures and the players window's map cover (the volcano faction's terrain choice fades it in). The
        /// bonus-scroll window's blocker (a click beside it closes it). The end: the score table's rows (name, faction, VP),
        /// the end controls' buttons, the in-game menu panel the end moves out (unless the scene has one), the achievements
        /// the way back unlocks, and the way back to the menu (and a revert) moving the game screen and the map out.
        /// </summary>
        private static void Setup(RENRATRONewGameManager screen, zfTransitionQueueManager transitions)
        {
            string[] maps = { "Map1", "LoonLakes", "FireIce1", "FireIce2" };
            Text chosen = Text(screen.MapDropdown.gameObject, "Label", maps[0]);
            screen.MapDropdown.onValueChanged.AddListener(screen.SetMapOption);
            screen.MapDropdown.onValueChanged.AddListener(i =>
            {
                chosen.text = maps[i];
                screen.BasicToggle.isOn = i == 0;
                screen.LoonLakesToggle.isOn = i == 1;
            });
            foreach (var (map, i) in maps.Select((m, i) => (m, i)))
            {
                Button(screen.MapDropdown.gameObject, map, () => screen.MapDropdown.value = i);
            }
            screen.BasicToggle.onValueChanged.AddListener(screen.ToggleBasic);
            screen.LoonLakesToggle.onValueChanged.AddListener(screen.ToggleLoonLakes);
            screen.BasicToggle.onValueChanged.AddListener(on => screen.MapDropdown.value = on ? 0 : screen.MapDropdown.value);
            screen.LoonLakesToggle.onValueChanged.AddListener(on => screen.MapDropdown.value = on ? 1 : screen.MapDropdown.value);
            screen.SuffleToggle.onValueChanged.AddListener(on => PlayerPrefs.SetInt("Shuffle", on ? 1 : 0));
            var players = Object.FindObjectOfType<PlayersManager>();
            players.MapCover = Add<zfCanvasGroupTweener>(players.gameObject, "MapCover");
            Object.FindObjectOfType<PrefabHolder>().FireIceScoring = Enumerable.Range(0, 4).Select(i => new Sprite { name = ScriptLocalization.Get("FireIceScoring" + i) }).ToArray();
            SpriteText((Image)Get(Object.FindObjectOfType<RoundBonusManager>(), "fireIceScoringImage"));
            SpriteText(Object.FindObjectOfType<RightSideRoundOverviewManager>().FireIceScoringImage);

            var scores = Object.FindObjectOfType<ScoresManager>();
            scores.Rows = Enumerable.Range(0, 5).Select(i => Child(scores.gameObject, "Row" + i)).ToArray();
            scores.NameTexts = scores.Rows.Select(row => Add<Text>(row, "Name")).ToArray();
            scores.FactionTexts = scores.Rows.Select(row => Add<Text>(row, "Faction")).ToArray();
            scores.ScoreTexts = scores.Rows.Select(row => Add<Text>(row, "Score")).ToArray();
            var scrolls = Object.FindObjectOfType<RoundScrollsManager>();
            Button(scrolls.gameObject, "Blocker", scrolls.BlockerClicked, "Close");
            var game = Object.FindObjectOfType<MainGameScreenManager>();
            game.MenuTweener ??= Panel(game.gameObject, "Menu", false);
            Add<AchievementsManager>(game.transform.parent.gameObject, "AchievementsManager");
            Text(game.endButton.gameObject, "Label", "Back to the menu");
            Text(game.RateMeButton, "Label", "Rate us");
            game.RateMeButton.AddComponent<Button>().onClick.AddListener(game.RateUsClicked);
            Transition(transitions, "ToLoadingScreen", Object.FindObjectOfType<PlayerInfosManager>().GetComponent<zfUGUITweener>(), "Exit");
            Transition(transitions, "ToLoadingScreen", scores.GetComponent<zfUGUITweener>(), "Exit");
            foreach (zfUGUITweener shown in new[] { game.gameObject, Object.FindObjectOfType<MapGOManager>().gameObject }.Select(go => go.AddComponent<zfUGUITweener>()))
            {
                Transition(transitions, "PlayStart", shown, "Enter");
                Transition(transitions, "ToLoadingScreen", shown, "Exit");
            }
        }
    }
}
