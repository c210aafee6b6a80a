using System;
using System.Linq;
using Assets.Scripts.RENRATROControls;
using Assets.Scripts.RENRATROScreens;
using Assets.Scripts.RENRATROSpecific;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// Online games (GAME_SERVER_DIR): the main menu's Online button moves in the online panel, which signs in and shows
        /// the account's name; from it a custom game (the new-game screen with you, your friends and the AI tile of the AI seats),
        /// matchmaking (Search), my games (the running games, the account's online games among them, with the invitations:
        /// Accept/Reject), the kept replays (a row each: plays it). The game screen's replay controls and next-game button.
        /// </summary>
        private static void Online(GameObject menu, zfUGUITweener mainMenu, zfTransitionQueueManager transitions)
        {
            UnityEngine.Object.FindObjectOfType<ParameterHolder>().Prefix = "renratro";
            var managers = GameObject.Find("Managers");
            foreach (Type service in new[] { typeof(garvoVoIdentityManager), typeof(LPManager), typeof(ProfileRepo), typeof(ServerTimeHolder) })
            {
                Child(managers, service.Name).AddComponent(service);
            }
            var play = Add<RENRATROOnlinePlayManager>(managers, "OnlinePlay");
            Add<RENRATROMatchMakingManager>(managers, "MatchMaking");
            zfUGUITweener panel = Panel(menu, "Online", false);
            Text account = Text(panel.gameObject, "Account", "");
            var newGame = UnityEngine.Object.FindObjectOfType<RENRATRONewGameManager>();
            GameObject prefabs = Child(menu, "OnlinePrefabs");
            prefabs.SetActive(false);
            Button(panel.gameObject, "CustomGame", () =>
            {
                transitions.Play("EnterNewGame");
                newGame.InitCustomGame();
            }, "Custom game");
            // The RENRATRO screen is internal to the client's assembly.
            var matchmaking = (MatchmakingSelectManager)Child(panel.gameObject, "Matchmaking").AddComponent(typeof(MatchmakingSelectManager).Assembly.GetType("Assets.Scripts.RENRATROSpecific.RENRATROMatchmakingSelectManager"));
            Button(matchmaking.gameObject, "Search", matchmaking.SearchClicked, "Search");
            GameObject invitations = Child(GameObject.Find("Canvas/Menu/Running"), "Invitations"), replays = Child(panel.gameObject, "Replays");
            GameObject invite = Add<GameInviteNotification>(prefabs, "Invitation").gameObject;
            var row = invite.GetComponent<GameInviteNotification>();
            row.AcceptButton.onClick.AddListener(row.Accept);
            row.RejectButton.onClick.AddListener(row.Reject);
            Text(row.AcceptButton.gameObject, "Label", "Accept");
            Text(row.RejectButton.gameObject, "Label", "Reject");
            play.Filled += () =>
            {
                Clear(invitations);
                foreach (Game game in GameHolder.Instance.Games.Values.Where(g => !g.IsLocal).Select(g => g.Data))
                {
                    RunningGamesManager._.Add(game, () => MessageManager.Instance.DisplayReloadGameV2(game, false));
                }
                Net.Net.Social.RequestNotificationsThreadForUser(new StringSignal("renratro")).Done(thread =>
                {
                    var open = thread.ChatThread.ChatMessages.Where(m => m.Notification != null && play.Invitations.Any(n => n.MessageID == m.Notification.MessageID));
                    foreach (var (message, i) in open.Select((m, i) => (m, i)))
                    {
                        GameObject shown = UnityEngine.Object.Instantiate(invite);
                        shown.transform.SetParent(invitations.transform);
                        shown.name = shown.transform.name = "Invitation" + i;
                        shown.GetComponent<GameInviteNotification>().Init(message, true);
                    }
                });
            };
            Button(panel.gameObject, "MyGames", () => MenuScreenManager.Instance.RunningClicked(), "My games");
            Button(panel.gameObject, "ReplayList", () => MessageManager.GameHub.Replays(new EmptySignal()).Done(list =>
            {
                Clear(replays);
                foreach (var (replay, i) in list.Select((r, i) => (r, i)))
                {
                    replay.Version = RENRATROOnlinePlayManager.RulesVersion;
                    Button(replays, "Replay" + i, () => MessageManager.Instance.DisplayReplayGame(replay),
                        string.Join(" vs ", replay.PlayerOrder.Select(id => replay.PlayerDict[id].Name)));
                }
            }), "Replays");
            Button(panel.gameObject, "Back", () => transitions.Play("ExitOnline"), "Back");
            Button(mainMenu.gameObject, "Online", () =>
            {
                transitions.Play("EnterOnline");
                garvoVoIdentityManager.Instance.RegisterOrLogin().Done(() =>
                {
                    account.text = LocalAccount.DisplayName;
                    matchmaking.Init(false);
                });
            }, "Online games");
            Transition(transitions, "EnterOnline", mainMenu, "Exit");
            Transition(transitions, "EnterOnline", panel, "Enter");
            Transition(transitions, "ExitOnline", panel, "Exit");
            Transition(transitions, "ExitOnline", mainMenu, "Enter");
            Transition(transitions, "EnterNewGame", panel, "Exit");
            Transition(transitions, "PlayStart", panel, "Exit");
            Transition(transitions, "MenuRunning", panel, "Exit");

            var next = UnityEngine.Object.FindObjectOfType<GoToNextGameManager>();
            next.GetComponent<Button>().onClick.AddListener(next.Clicked);
            var replay = UnityEngine.Object.FindObjectOfType<ReplayManager>();
            foreach (var (field, clicked) in new (string, Action)[] { ("PauseButton", replay.Pause), ("PlayButton", replay.Play), ("StepButton", replay.Step) })
            {
                var button = (Button)Get(replay, field);
                button.onClick.AddListener(clicked);
                Text(button.gameObject, "Label", field.Replace("Button", ""));
            }
        }

        private static void Clear(GameObject list)
        {
            foreach (Transform child in list.transform.Cast<Transform>().ToList())
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
    }
}
