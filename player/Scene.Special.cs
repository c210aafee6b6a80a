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
        /// the player rows, the in-game chat panel and the side bar's round scoring tiles (named as in the rules).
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
            var main = hud.GetComponent<MainGameScreenManager>();
            main.ChatTweener ??= Panel(hud, "Chat", false);
            GameObject prefabs = hud.transform.parent.Find("Prefabs").gameObject;
            for (int i = 0; i < 9; i++)
            {
                GameObject tile = Child(prefabs, "MiniRoundbonus_" + i);
                Text(tile, "Label", "SCORE" + (i + 1));
                SetField(PrefabHolder._, tile.name, tile);
            }
        }
    }
}
