using System.Linq;
using Assets.Scripts.ABVSpecific;
using Assets.Scripts.UIScripts;
using UnityEngine;

namespace Player
{
    public static partial class Scene
    {
        /// <summary>
        /// The main menu's social screens: the bug report (on the canvas, so the menu and a game both show it) behind the
        /// parental lock (its switch in the main menu), the blocker's button its thank-you uses, and what its debug words
        /// start (robinai: matchmaking; robinachievement: a test achievement); the DLC screen with its store items; the
        /// achievements screen, each achievement shown locked or unlocked; the profile, the game's chat, the notification
        /// popup and the looks at the server that feed them.
        /// </summary>
        private static void Social(GameObject canvas, GameObject menu, zfUGUITweener mainMenu, zfTransitionQueueManager transitions)
        {
            ParameterHolder parameters = ParameterHolder._;
            parameters.UseParentalLock = true;
            parameters.ParentalLockOn = true;
            Switch(mainMenu.gameObject, "ParentalLock", true, on => parameters.ParentalLockOn = on);
            foreach (System.Type service in new[] { typeof(LPManager), typeof(garvoVoIdentityManager), typeof(ProfileRepo) }.Where(t => Object.FindObjectOfType(t) == null))
            {
                Child(LoadingBlockerManager._.transform.parent.gameObject, service.Name).AddComponent(service);
            }
            LoadingBlockerManager blocker = LoadingBlockerManager._;
            blocker.ActionButton.onClick.AddListener(blocker.ButtonClicked);
            zfUGUITweener gate = Panel(canvas, "ParentalLock", false);
            Button(gate.gameObject, "Ok", gate.gameObject.AddComponent<ParentalLockManager>().ConfirmClicked);

            ReportBugManager report = ReportBugManager._;
            report.transform.SetParent(canvas.transform);
            Button(report.gameObject, "Send", report.Send);
            Button(report.gameObject, "Cancel", report.Hide);
            report.AutoMatchMakeAction = () => Object.FindObjectOfType<Assets.Scripts.RENRATROScreens.MatchmakingSelectManager>().Init(true);
            report.AchievementTestAction = () =>
            {
                AchievementsManager._.UnlockAchievement(LocalAccount.Id, "TestAchievement", false);
                AchievementsManager._.UnlockQueuedAchievements(true, true);
            };
            Button(mainMenu.gameObject, "ReportBug", report.ShowWithoutPromise, "Report a bug");

            zfUGUITweener dlcPanel = Screen(menu, mainMenu, transitions, "DLC");
            var dlc = dlcPanel.gameObject.AddComponent<TXMDLCManager>();
            dlc.DLCs = new[] { ("FireIce", "Fire & Ice"), ("LoonLakes", "Loon Lakes map") }.Select(item =>
            {
                var dlcItem = Add<TXMDLC>(dlcPanel.gameObject, item.Item1);
                dlcItem.ProductId = item.Item1;
                Text(dlcItem.gameObject, "Name", item.Item2);
                Text(dlcItem.BuyButton.gameObject, "Label", "Buy");
                dlcItem.BuyButton.onClick.AddListener(dlcItem.BuyClicked);
                return (DLCBase)dlcItem;
            }).ToArray();
            Button(mainMenu.gameObject, "DLC", () => transitions.Play("EnterDLC", dlc.Init));

            zfUGUITweener achievementsPanel = Screen(menu, mainMenu, transitions, "Achievements");
            var achievements = achievementsPanel.gameObject.AddComponent<AchievementsDisplayManager>();
            achievements.AchievementIconsList = new[] { "TestAchievement" }.Select(name => new AchievementHolder
            {
                Name = name,
                LockedImage = Text(achievementsPanel.gameObject, name + "Locked", name + " (locked)").gameObject,
                UnlockedImage = Text(achievementsPanel.gameObject, name + "Unlocked", name + " (unlocked)").gameObject
            }).ToArray();
            Button(mainMenu.gameObject, "Achievements", () => transitions.Play("EnterAchievements", AchievementsManager._.ShowAchievements));
            Profile(menu, mainMenu, transitions);
            Chat(MainGameScreenManager._);

            zfUGUITweener popup = Panel(canvas, "Notification", false);
            var notifications = popup.gameObject.AddComponent<NotificationsManager>();
            notifications.Tweener = popup;
            notifications.StayTime = 4;
            Button(popup.gameObject, "Open", notifications.Clicked);
            Add<ServerUpdates>(LoadingBlockerManager._.transform.parent.gameObject, "ServerUpdates");
        }

        /// <summary>
        /// The main menu's profile: the account's name, games played, won and lost (ranked and friendly), its ELO and the
        /// statistics part (highest and current ELO); Back (the statistics' exit) moves it out.
        /// </summary>
        private static void Profile(GameObject menu, zfUGUITweener mainMenu, zfTransitionQueueManager transitions)
        {
            zfUGUITweener panel = Panel(menu, "Profile", false);
            var profile = panel.gameObject.AddComponent<RENRATROProfileManager>();
            var statistics = Add<RENRATROStatisticsManager>(panel.gameObject, "Statistics");
            Button(panel.gameObject, "Back", statistics.ExitClicked);
            Button(mainMenu.gameObject, "Profile", profile.ProfileClicked);
            Transition(transitions, "EnterProfile", mainMenu, "Exit");
            Transition(transitions, "EnterProfile", panel, "Enter");
            Transition(transitions, "MenuToProfile", panel, "Exit");
            Transition(transitions, "MenuToProfile", mainMenu, "Enter");
        }

        /// <summary>
        /// The game's chat panel (its button and Close toggle it; the button's NewMessage marker shows a line come in while it
        /// is closed): the thread's lines, one element prefab per seat, and the input field a line is typed into.
        /// </summary>
        private static void Chat(MainGameScreenManager main)
        {
            var chat = main.ChatTweener.gameObject.AddComponent<GameChatManager>();
            GameObject prefabs = Child(chat.gameObject, "Prefabs");
            prefabs.SetActive(false);
            for (int i = 1; i <= 5; i++)
            {
                SetField(chat, "Player" + i + "ChatElement", Add<GameChatElement>(prefabs, "Player" + i + "ChatElement"));
            }
            chat.ChatButton = main.ChatButton.GetComponent<UnityEngine.UI.Button>();
            chat.ChatButton.onClick.AddListener(main.ChatClicked);
            chat.AvailableCharMessageImage = Add<UnityEngine.UI.Image>(main.ChatButton, "NewMessage");
            Text(chat.AvailableCharMessageImage.gameObject, "Label", "new message");
            Button(chat.gameObject, "Close", main.ChatClicked);
        }

        /// <summary>A screen of the main menu: Enter{name} moves it in instead of the menu, its Back button moves it out again.</summary>
        private static zfUGUITweener Screen(GameObject menu, zfUGUITweener mainMenu, zfTransitionQueueManager transitions, string name)
        {
            zfUGUITweener panel = Panel(menu, name, false);
            Button(panel.gameObject, "Back", () => transitions.Play("Exit" + name));
            Transition(transitions, "Enter" + name, mainMenu, "Exit");
            Transition(transitions, "Enter" + name, panel, "Enter");
            Transition(transitions, "Exit" + name, panel, "Exit");
            Transition(transitions, "Exit" + name, mainMenu, "Enter");
            return panel;
        }
    }
}
