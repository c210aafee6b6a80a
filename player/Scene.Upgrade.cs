using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The upgrades' screens: the stronghold-or-temple choice, the favour tiles (Miracle_0..11) and the town tiles
        /// (City_0..7, an owner image per copy) as prefabs with what they give; a click on a tile picks it, then Confirm.
        /// </summary>
        private static void Upgrade(GameObject hud)
        {
            var castleTemple = (CastleTemplePanelManager)Window(hud, typeof(CastleTemplePanelManager), true);
            Button(castleTemple.gameObject, "TempleButton", castleTemple.DoTempleAction, ScriptLocalization.Get("Temple"));
            Button(castleTemple.gameObject, "CastleButton", castleTemple.DoCastleAction, ScriptLocalization.Get("Castle"));

            GameObject prefabs = hud.transform.parent.Find("Prefabs").gameObject;
            var holder = PrefabHolder._;
            int[] copies = { 2, 2, 2, 2, 2, 1, 2, 1 };
            for (int i = 0; i < 12; i++)
            {
                var miracle = Add<Button>(prefabs, "Miracle_" + i);
                Text(miracle.gameObject, "Label", "FAV" + (i + 1) + ": " + ScriptLocalization.Get("MiracleDescription" + i));
                SetField(holder, miracle.name, miracle.gameObject);
            }
            for (int i = 0; i < 8; i++)
            {
                var city = Add<CityDataHolder>(prefabs, "City_" + i);
                Text(city.gameObject, "Label", "TW" + (i + 1) + ": " + ScriptLocalization.Get("CityDescription" + i));
                var button = city.gameObject.AddComponent<Button>();
                button.onClick.AddListener(city.OnClick);
                SetField(city, "actionButton", button);
                SetField(city, "OwnerImages", Enumerable.Range(0, copies[i]).Select(c => Add<Image>(city.gameObject, "Owner" + c)).ToList());
                SetField(holder, city.name, city.gameObject);
            }
            foreach (Component window in new Component[] { hud.GetComponentsInChildren<MiraclesManager>(true)[0], hud.GetComponentsInChildren<CitiesManager>(true)[0] })
            {
                Text(((Button)Get(window, "confirmButton")).gameObject, "Label", "Confirm");
            }
        }
    }
}
