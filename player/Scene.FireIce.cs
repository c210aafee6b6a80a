using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The factions' action figures (PrefabHolder.Feat&lt;faction&gt;) that the special actions' Feat button shows in place of
        /// its label (e.g. the Shapeshifters' stronghold action): prefabs named after their faction.
        /// </summary>
        private static void FireIce(GameObject hud)
        {
            GameObject prefabs = hud.transform.parent.Find("Prefabs").gameObject;
            foreach (FieldInfo f in typeof(PrefabHolder).GetFields().Where(f => f.Name.StartsWith("Feat")))
            {
                GameObject feat = Child(prefabs, f.Name);
                Text(feat, "Label", "Feat: " + ScriptLocalization.Get("FactionName" + f.Name.Substring(4)));
                f.SetValue(PrefabHolder._, feat);
            }
        }
    }
}
