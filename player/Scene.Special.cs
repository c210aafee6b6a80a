using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The keyboard controls of the game screen (with the bug-report window they ask about), a worker per spade level on
        /// the player rows, the score table's rows, the in-game menu, the side bar's round scoring tiles (named as in the
        /// rules), and the cult board as far as a chosen cult step needs it.
        /// </summary>
        private static void Special(GameObject hud)
        {
            Window(hud, typeof(ReportBugManager), true);
            Add<KeyboardControls>(hud, "KeyboardControls");
            foreach (PlayerInfo info in hud.GetComponentsInChildren<PlayerInfo>(true))
            {
                foreach (Image spade in (Image[])Get(info, "Terraform"))
                {
                    Text(spade.gameObject, "Label", "worker");
                }
            }
            var scores = hud.GetComponentsInChildren<ScoresManager>(true)[0];
            scores.Rows = Enumerable.Range(0, 5).Select(i => Child(scores.gameObject, "Row" + i)).ToArray();
            scores.NameTexts = scores.Rows.Select(row => Add<Text>(row, "Name")).ToArray();
            scores.FactionTexts = scores.Rows.Select(row => Add<Text>(row, "Faction")).ToArray();
            scores.ScoreTexts = scores.Rows.Select(row => Add<Text>(row, "Score")).ToArray();
            var main = hud.GetComponent<MainGameScreenManager>();
            main.MenuTweener ??= Panel(hud, "Menu", false);
            main.ChatTweener ??= Panel(hud, "Chat", false);
            GameObject prefabs = hud.transform.parent.Find("Prefabs").gameObject;
            for (int i = 0; i < 9; i++)
            {
                GameObject tile = Child(prefabs, "MiniRoundbonus_" + i);
                Text(tile, "Label", "SCORE" + (i + 1));
                SetField(PrefabHolder._, tile.name, tile);
            }
            CultStep(hud);
        }

        /// <summary>The cult board for a chosen cult step (bonus scroll 7): a button per track (Fire, Water, Earth, Air), its spaces, Confirm.</summary>
        private static void CultStep(GameObject hud)
        {
            var cults = hud.GetComponentsInChildren<CultsManager>(true)[0];
            foreach (var (track, i) in Array<CultDataHolder>(cults, "cultDataHolders", 4).Select((t, i) => (t, i)))
            {
                SetField(track, "CultType", RessourceType.Fire + i);
                Text(track.gameObject, "Label", new[] { "Fire", "Water", "Earth", "Air" }[i]);
                track.gameObject.AddComponent<Animator>();
                track.gameObject.AddComponent<Button>().onClick.AddListener(track.OnClick);
                Array<Image>(track, "PlacedPriests", 4);
                foreach (CultFieldData space in Array<CultFieldData>(track, "CultFields", 11))
                {
                    SetField(space, "MeepleSlots", Enumerable.Range(0, 5).Select(i => Add<Image>(space.gameObject, "MeepleSlots" + i).gameObject).ToArray());
                }
            }
            Button confirm = (Button)Get(cults, "confirmButton");
            Text(confirm.gameObject, "Label", "Confirm");
            confirm.onClick.AddListener(cults.ConfirmClicked);
        }
    }
}
