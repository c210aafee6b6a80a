using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The cult board (a button of the game screen opens and closes it): the tracks Fire, Water, Earth, Air, each a
        /// button with its 4 priest slots and its spaces 0..10 holding a meeple per faction there (shown as the meeple's
        /// colour), and the panel that asks whether a sent priest is placed on a slot or spent for one step.
        /// </summary>
        private static void Cults(GameObject hud)
        {
            var cults = hud.GetComponentsInChildren<CultsManager>(true)[0];
            var tracks = Array<CultDataHolder>(cults, "cultDataHolders", 4);
            foreach (var (track, i) in tracks.Select((t, i) => (t, i)))
            {
                SetField(track, "CultType", RessourceType.Fire + i);
                Text(track.gameObject, "Label", new[] { "Fire", "Water", "Earth", "Air" }[i]);
                track.gameObject.AddComponent<Animator>();
                track.gameObject.AddComponent<Button>().onClick.AddListener(track.OnClick);
                foreach (Image priest in Array<Image>(track, "PlacedPriests", 4))
                {
                    SpriteText(priest);
                }
                foreach (CultFieldData space in Array<CultFieldData>(track, "CultFields", 11))
                {
                    SetField(space, "MeepleSlots", Enumerable.Range(0, 5).Select(i => SpriteText(Add<Image>(space.gameObject, "MeepleSlots" + i)).gameObject).ToArray());
                }
            }
            Button confirm = (Button)Get(cults, "confirmButton");
            Text(confirm.gameObject, "Label", "Confirm");
            confirm.onClick.AddListener(cults.ConfirmClicked);
            foreach (var (toggle, clicked) in new (string, System.Action<bool>)[] { ("ToggleFire", cults.ToggleFireClicked), ("ToggleWater", cults.ToggleWaterClicked),
                ("ToggleEarth", cults.ToggleEarthClicked), ("ToggleAir", cults.ToggleAirClicked) })
            {
                ((Toggle)Get(cults, toggle)).onValueChanged.AddListener(clicked);
            }
            Button(hud, "CultsButton", cults.CultsManagerClicked, "Cults");

            var panel = (PlaceSpendPriestPanelManager)Window(hud, typeof(PlaceSpendPriestPanelManager), true);
            Button(panel.gameObject, "PlaceButton", panel.DoPlaceAction, "Place the priest");
            Button(panel.gameObject, "SpendButton", panel.DoSpendAction, "Spend the priest");
        }

        /// <summary>An image whose sprite (e.g. Meeple_Forest) its label shows.</summary>
        private static Image SpriteText(Image image)
        {
            Text(image.gameObject, "Label", "");
            image.gameObject.AddComponent<SpriteLabel>();
            return image;
        }

        /// <summary>Shows its image's sprite name as text: the engine's stand-in draws no sprites.</summary>
        private class SpriteLabel : MonoBehaviour
        {
            private void Update()
            {
                GetComponentInChildren<Text>().text = GetComponent<Image>().sprite?.name ?? "";
            }
        }
    }
}
