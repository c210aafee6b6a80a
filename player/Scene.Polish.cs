using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The signed-in account (this device's) and the small profile of a player: keys F1-F5 and a click on a player row's
        /// picture open it, Close or the key again closes it; its friend buttons call the base's handlers (rank badges RankImages0..9).
        /// </summary>
        private static void Polish(GameObject hud, zfTransitionQueueManager transitions)
        {
            Add<AccountInformationHolder>(hud.transform.parent.gameObject, "AccountInformationHolder");
            zfUGUITweener panel = Panel(hud, "SmallProfile", false);
            var profile = panel.gameObject.AddComponent<RENRATROSmallProfileManager>();
            Array<Image>(profile, "RankImages", 10);
            foreach (var (button, clicked) in new (Button, System.Action)[] { (profile.AddButton, profile.AddFriendClicked),
                (profile.RemoveButton, profile.RemoveFriendClicked), (profile.AcceptButton, profile.AcceptFriendship), (profile.RejectButton, profile.RejectFriendship) })
            {
                Text(button.gameObject, "Label", button.name.Replace("Button", ""));
                button.onClick.AddListener(clicked);
            }
            Button(panel.gameObject, "Close", profile.Clicked);
            Transition(transitions, "EnterSmallProfile", panel, "Enter");
            Transition(transitions, "ExitSmallProfile", panel, "Exit");
            var main = hud.GetComponent<MainGameScreenManager>();
            foreach (var (info, i) in hud.GetComponentsInChildren<PlayerInfo>(true).Select((info, i) => (info, i)))
            {
                info.ProfileImage.gameObject.AddComponent<Button>().onClick.AddListener(() => main.SmallProfileClicked(i));
            }
        }
    }
}
