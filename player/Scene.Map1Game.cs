using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>The player row's pass number sits on its Passed marker (hidden with it when a new round starts).</summary>
        private static void Map1Game(GameObject hud)
        {
            foreach (PlayerInfo info in hud.GetComponentsInChildren<PlayerInfo>(true))
            {
                ((Text)Get(info, "Passed_Text")).transform.SetParent(((GameObject)Get(info, "Passed")).transform);
            }
        }
    }
}
