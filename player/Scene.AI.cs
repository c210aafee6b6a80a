using Assets.Scripts.RENRATROControls;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// AI seats: the AI levels (ParameterHolder.AIDifficulties) and the AI tile prefab the new-game screen lists once per
        /// level (PlayerContainer/AI&lt;level&gt;); a click seats a copy of it.
        /// </summary>
        private static void AI(RENRATRONewGameManager screen, GameObject prefabs)
        {
            Object.FindObjectOfType<ParameterHolder>().AIDifficulties = new[] { "Easy", "Normal", "Hard" };
            screen.MenuPlayerCopyDragPrefab = Add<MenuPlayer>(prefabs, "AI").gameObject;
            screen.MenuPlayerCopyDragPrefab.AddComponent<Button>();
            screen.MenuPlayerCopyDragPrefab.AddComponent<PlayerCopyDragHandler>();
        }
    }
}
