using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets._GarvoVoSharedScripts.UI.MenuScreen;
using Assets.Scripts.RENRATROControls;
using Assets.Scripts.Shared;
using BitBenderGames;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>Builds the scene in code: what the Unity editor's scene and prefabs would hold.</summary>
    public static partial class Scene
    {
        public static void Build()
        {
            Engine.Reset();
            var managers = new GameObject("Managers");
            Add<ParameterHolder>(managers, "ParameterHolder");
            Add<MovementLayerManager>(managers, "MovementLayer");
            var quality = Add<QualityManager>(managers, "Quality");
            quality.QualityObjects = new[] { Child(quality.gameObject, "QualityEffects") };

            var sound = Add<SoundManager>(managers, "Sound");
            var sources = new List<AudioSource>();
            // The factions' themes under the names the code asks for (the faction's enum name + "_Full").
            foreach (string name in new[] { "Theme", "Credits", "Game0", "Game1", "Click", "Error" }.Concat(Enumerable.Range(0, (int)FactionType.None).Select(i => (FactionType)i + "_Full")))
            {
                AudioSource source = Child(sound.gameObject, name).AddComponent<AudioSource>();
                source.loop = name != "Click" && name != "Error";
                sources.Add(source);
            }
            SetField(sound, "sources", sources.ToArray());
            SetField(sound, "gameMusicAmount", 2);
            sound.SetDefaultValues();

            var transitions = Add<zfTransitionQueueManager>(managers, "Transitions");
            var blocker = Child(managers, "LoadingBlocker");
            blocker.AddComponent<zfUGUITweener>();
            blocker.AddComponent<LoadingBlockerManager>();

            Game(transitions);

            var canvas = new GameObject("Canvas");
            var menu = Add<MenuManager>(canvas, "Menu");
            zfUGUITweener mainMenu = Panel(menu.gameObject, "MainMenu", false);
            Text(mainMenu.gameObject, "Title", "RENRATRO - main menu");
            Switch(mainMenu.gameObject, "Music", sound.PlayMusic, sound.TogglePlayMusic);
            Switch(mainMenu.gameObject, "Sound", sound.PlaySoundFX, sound.TogglePlaySoundFX);
            Switch(mainMenu.gameObject, "Quality", quality.QualitySetting, on => quality.QualitySetting = on);
            NewGame(menu.gameObject, mainMenu, transitions);
            Tutorial(mainMenu, transitions);
            GameMenu(menu.gameObject, mainMenu, transitions);
            Online(menu.gameObject, mainMenu, transitions);
            Social(canvas, menu.gameObject, mainMenu, transitions);
            zfUGUITweener sideBars = Panel(canvas, "SideBars", true);
            Transition(transitions, "MenuStart", mainMenu, "Enter");
            Transition(transitions, "ExitSideBars", sideBars, "Exit");

            var intro = Add<RENRATROIntroManager>(canvas, "Intro");
            intro.SideBarsImages.Add(sideBars.gameObject.AddComponent<Image>());
            intro.MenuMask.SetActive(false);
            Text(intro.ProductLogo.gameObject, "Logo", "RENRATRO");
            Button(intro.ProductLogo.gameObject, "Continue", intro.ContinueClicked, "Touch to continue");
        }

        /// <summary>The new-game screen of a local game: the main menu's New game button moves it in, Start queues the game.</summary>
        private static void NewGame(GameObject menu, zfUGUITweener mainMenu, zfTransitionQueueManager transitions)
        {
            zfUGUITweener panel = Panel(menu, "NewGame", false);
            var screen = panel.gameObject.AddComponent<RENRATRONewGameManager>();
            var prefabs = Child(menu, "Prefabs");
            prefabs.SetActive(false);
            screen.MenuPlayerDragPrefab = Add<MenuPlayer>(prefabs, "Player").gameObject;
            screen.MenuPlayerDragPrefab.AddComponent<Button>();
            screen.MenuPlayerDragPrefab.AddComponent<PlayerDragHandler>();
            AI(screen, prefabs);
            screen.DropHandlers = Enumerable.Range(1, 5).Select(i => Add<PlayerDropHandler>(panel.gameObject, "Seat" + i)).ToArray()
                .Select(seat =>
                {
                    seat.Content = null;
                    Text(seat.EmptyMarker, "Label", "(empty seat)");
                    return seat.gameObject;
                }).ToArray();
            Text(screen.StartButton.gameObject, "Label", "Start");
            screen.StartButton.onClick.AddListener(screen.StartClicked);
            screen.FireIceToggle.onValueChanged.AddListener(screen.ToggleFireIce);
            screen.ExpansionToggle.onValueChanged.AddListener(screen.ToggleExpansion);
            screen.MapScoreToggle.onValueChanged.AddListener(screen.ToggleMapScore);
            Setup(screen, transitions);
            Button(mainMenu.gameObject, "NewGame", () =>
            {
                transitions.Play("EnterNewGame");
                screen.InitLocalGame();
            }, "New game");
            Transition(transitions, "EnterNewGame", mainMenu, "Exit");
            Transition(transitions, "EnterNewGame", panel, "Enter");
            Transition(transitions, "PlayStart", panel, "Exit");
        }

        /// <summary>
        /// The game: the command hub, the holders, the map under its camera, the tile prefabs, and the game screen with
        /// its windows (the panels with a tweener are what transitions move in and out).
        /// </summary>
        private static void Game(zfTransitionQueueManager transitions)
        {
            var game = new GameObject("Game");
            foreach (Type type in new[] { typeof(MessageManager), typeof(GameHolder), typeof(AIHolder), typeof(SRManager), typeof(ProfilePicsRepo), typeof(CostStringCreator) })
            {
                Child(game, type.Name).AddComponent(type);
            }
            var camera = Child(game, "Main Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<MobileTouchCamera>();
            Add<MapGOManager>(game, "Map");

            var prefabs = Child(game, "Prefabs");
            prefabs.SetActive(false);
            var tile = Add<MapFieldGO>(prefabs, "Tile").gameObject;
            var bridge = Add<BridgeGO>(prefabs, "Bridge").gameObject;
            var holder = Add<PrefabHolder>(game, "PrefabHolder");
            foreach (FieldInfo f in typeof(PrefabHolder).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            {
                GameObject prefab = f.Name.StartsWith("MapTile") || f.Name.StartsWith("River_") ? tile
                    : f.Name.StartsWith("Bridge") ? bridge : null;
                if (f.Name.StartsWith("AnimationObject_"))
                {
                    // The faction's figure (e.g. on the bonus scroll it holds): its name.
                    prefab = Add<Animator>(prefabs, f.Name).gameObject;
                    Text(prefab, "Label", ScriptLocalization.Get("FactionName" + f.Name.Substring(16)));
                }
                if (f.Name.StartsWith("Roundbonus_"))
                {
                    // The round scoring tile: its name and what it scores.
                    prefab = Child(prefabs, f.Name);
                    Text(prefab, "Label", ScriptLocalization.Get(f.Name));
                }
                if (f.Name.StartsWith("RoundScroll_"))
                {
                    // One per bonus scroll type, named after it, with what it gives.
                    prefab = Add<RoundScrollGO>(prefabs, f.Name).gameObject;
                    prefab.AddComponent<Animator>();
                    Text(prefab, "Label", ScriptLocalization.Get("RoundScrollDescription" + f.Name.Substring(12)));
                }
                if (prefab != null)
                {
                    f.SetValue(holder, prefab);
                }
            }

            GameScreen(game, transitions);
        }

        /// <summary>The game screen and its windows; a transition moves each window panel in or out.</summary>
        private static void GameScreen(GameObject game, zfTransitionQueueManager transitions)
        {
            var screen = Add<MainGameScreenManager>(game, "MainGameScreen");
            GameObject hud = screen.gameObject;
            foreach (Component c in new Component[] { screen.SaveReplayToggle, screen.endButton, screen.RateMeButton.transform })
            {
                c.transform.SetParent(screen.EndGameControls.transform);
            }
            Child(screen.OnlinePowerButton, "Icon");
            screen.OnlinePowerButton.AddComponent<Button>();
            Child(screen.ChatButton, "Icon");
            screen.ChatButton.AddComponent<Button>();
            foreach (Type type in new[] { typeof(TopPanelManager), typeof(ReplayManager), typeof(OptionsManager), typeof(LeftSideConsoleManager) })
            {
                Window(hud, type, false);
            }
            var console = hud.GetComponentInChildren<LeftSideConsoleManager>();
            console.EndTurnTweener = console.EndTurnButton.gameObject.AddComponent<zfUGUITweener>();
            Text(console.EndTurnButton.gameObject, "Label", "End turn");
            Window(hud, typeof(GoToNextGameManager), false).gameObject.AddComponent<Button>();
            foreach (Type type in new[] { typeof(CultsManager), typeof(CitiesManager), typeof(TutorialScreenManager), typeof(PrompterManager),
                typeof(ExchangesManager), typeof(ScoresManager), typeof(MiraclesManager), typeof(PowerActionsManager), typeof(RoundBonusManager) })
            {
                Window(hud, type, true);
            }
            var scrolls = (RoundScrollsManager)Window(hud, typeof(RoundScrollsManager), true);
            Button confirmScroll = (Button)Get(scrolls, "confirmButton");
            Text(confirmScroll.gameObject, "Label", "Confirm");
            confirmScroll.onClick.AddListener(scrolls.ConfirmClicked);
            var terraform = (LeftSideTerraformManager)Window(hud, typeof(LeftSideTerraformManager), true);
            Array<Image>(terraform, "ColorImages", 7);
            Array<Text>(terraform, "SpadeTexts", 7);
            Array<Transform>(Window(hud, typeof(RightSideRoundOverviewManager), true), "RoundSlots", 6);
            var infos = Window(hud, typeof(PlayerInfosManager), true);
            foreach (PlayerInfo info in Array<PlayerInfo>(infos, "playerInfos", 5))
            {
                Array<Image>(info, "Bridges", 3);
                Array<Image>(info, "Terraform", 3);
                info.Source = Panel(info.gameObject, "Source", false);
            }

            var players = (PlayersManager)Window(hud, typeof(PlayersManager), true);
            Array<PlayerDataHolder>(players, "playerDataHolders", 5);
            ((GameObject)Get(players, "visibilityButton")).AddComponent<zfUGUITweener>();
            GameObject factions = (GameObject)Get(players, "factionSelection");
            var buttons = new List<FactionButton>();
            // The twenty factions under their own names.
            foreach (FactionType faction in Enumerable.Range(0, (int)FactionType.None).Select(i => (FactionType)i))
            {
                var button = Button(factions, faction.ToString(), () => players.FactionClicked(faction.ToString()), ScriptLocalization.Get("FactionName" + faction));
                buttons.Add(new FactionButton { FactionType = faction, Object = button.gameObject });
            }
            SetField(players, "factionButtons", buttons.ToArray());

            var raceView = (RaceViewManager)Window(hud, typeof(RaceViewManager), true);
            Text(raceView.AcceptButton.gameObject, "Label", "Accept");
            Text(raceView.RejectButton.gameObject, "Label", "Reject");
            var confirmView = Window(hud, typeof(ConfirmViewManager), true);
            foreach (string field in new[] { "magicValue3a", "priestValue", "workerValue", "goldValue", "magicIncomeValue", "priestIncomeValue", "workerIncomeValue", "goldIncomeValue" })
            {
                Array<Text>(confirmView, field, 1);
            }
            Button(confirmView.gameObject, "Confirm", ((ConfirmViewManager)confirmView).ConfirmClicked);
            Button(confirmView.gameObject, "Reject", ((ConfirmViewManager)confirmView).RejectClicked);
            ActionScreens(hud, transitions, raceView);
            TurnWindows(hud);
            Upgrade(hud);
            Special(hud);
            Cults(hud);
            Map1Game(hud);
            Polish(hud, transitions);
            FireIce(hud);
            foreach (PlayerInfo info in infos.GetComponentsInChildren<PlayerInfo>(true))
            {
                info.gameObject.AddComponent<Button>().onClick.AddListener(info.Clicked);
            }
            var mover = (ResourceMover)Window(hud, typeof(ResourceMover), false);
            mover.Bank = Panel(mover.gameObject, "Bank", false);
            mover.Source = Panel(mover.gameObject, "Source", false);
            Component round = Window(hud, typeof(RENRATRORoundOverlayManager), true), turn = Window(hud, typeof(RENRATROOverlayManager), true);
            foreach (var (name, window, step) in new[] { ("PlayStart", infos, "Enter"), ("EnterPlayerScreenRaceView1", raceView, "Enter"),
                ("EnterPlayerScreenConfirm", confirmView, "Enter"), ("ExitAllPlayerScreens", raceView, "Exit"), ("ExitAllPlayerScreens", confirmView, "Exit"),
                ("EnterNewRound", round, "Enter"), ("ExitNewRound", round, "Exit"), ("EnterNewTurn", turn, "Enter"), ("ExitNewTurn", turn, "Exit") })
            {
                Transition(transitions, name, window.GetComponent<zfUGUITweener>(), step);
            }
        }

        /// <summary>
        /// The screens of a turn: the action menu (the own player's row opens it), its special actions, and the terraform
        /// colours; their buttons call the handlers the Unity scene wires.
        /// </summary>
        private static void ActionScreens(GameObject hud, zfTransitionQueueManager transitions, RaceViewManager raceView)
        {
            var actions = (ActionViewManager)Window(hud, typeof(ActionViewManager), true);
            actions.shown = false;
            string[] names = { "Terraform", "UpgradeShip", "UpgradeShovel", "UpgradeBuilding", "SendPriest", "PowerAction", "SpecialAction", "Pass" };
            SetField(actions, "actionButtons", names.Select((n, i) => Button(actions.gameObject, n, () => actions.ButtonClicked(i))).ToArray());
            SetField(actions, "unavailableImages", names.Take(7).Select(n => Add<Image>(actions.gameObject, n + "Unavailable")).ToArray());
            SetField(actions, "currentActionImages", names.Select(n => Child(actions.gameObject, n + "Selected")).ToArray());
            Button confirm = (Button)Get(actions, "confirmButton");
            Text(confirm.gameObject, "Label", "Confirm");
            confirm.onClick.AddListener(actions.ConfirmCliced);
            zfUGUITweener special = Panel(actions.gameObject, "SpecialActions", false);
            special.gameObject.AddComponent<Animator>();
            foreach (var (field, clicked) in new (string, Action)[] { ("Scroll4Button", actions.ScrollClicked), ("Scroll7Button", actions.ScrollClicked),
                ("MiracleButton", actions.MiracleClicked), ("FeatButton", actions.FeatClicked), ("confirm7Button", actions.Confirm7Clicked) })
            {
                Button button = (Button)Get(actions, field);
                button.transform.SetParent(special.transform);
                button.gameObject.AddComponent<Animator>();
                Text(button.gameObject, "Label", field.Replace("Button", "").Replace("confirm7", "Confirm"));
                button.onClick.AddListener(clicked);
            }

            var terraform = (TerraformViewManager)Window(hud, typeof(TerraformViewManager), true);
            SetField(terraform, "terraformButtons", Enumerable.Range(0, 7).Select(i => Add<TerraformButton>(terraform.gameObject, "Color" + i)).ToArray());
            foreach (string field in new[] { "magicValue3a", "priestValue", "workerValue", "goldValue", "magicIncomeValue", "priestIncomeValue", "workerIncomeValue", "goldIncomeValue" })
            {
                Array<Text>(terraform, field, 1);
            }
            SetField(terraform, "iceTerraformButton", Add<TerraformButton>(terraform.gameObject, "Ice"));
            SetField(terraform, "LayerTweener", Panel(terraform.gameObject, "Layer", true));
            Button terraformConfirm = (Button)Get(terraform, "confirmButton");
            Text(terraformConfirm.gameObject, "Label", "Confirm");
            terraformConfirm.onClick.AddListener(terraform.ConfirmClicked);
            Button(terraform.gameObject, "Reject", terraform.RejectClicked);
            ((GameObject)Get(terraform, "EyeButton")).AddComponent<Button>().onClick.AddListener(terraform.EyeClicked);

            var yesNo = (YesNoActionPanelManager)Window(hud, typeof(YesNoActionPanelManager), true);
            foreach (Button button in new[] { yesNo.YesButton, yesNo.NoButton, yesNo.MinimizeButton })
            {
                Text(button.gameObject, "Label", button.name.Replace("Button", ""));
            }

            foreach (var (name, tweener, step) in new[] { ("EnterPlayerScreenAction", actions.GetComponent<zfUGUITweener>(), "Enter"),
                ("SwitchToAction7", special, "Enter"), ("SwitchFromActionToRace1", actions.GetComponent<zfUGUITweener>(), "Exit"),
                ("SwitchFromActionToRace1", raceView.GetComponent<zfUGUITweener>(), "Enter"), ("ExitAllPlayerScreens", actions.GetComponent<zfUGUITweener>(), "Exit"),
                ("ExitAllPlayerScreens", special, "Exit"), ("EnterPlayerScreenTerraform", terraform.GetComponent<zfUGUITweener>(), "Enter"),
                ("ExitAllPlayerScreens", terraform.GetComponent<zfUGUITweener>(), "Exit") })
            {
                Transition(transitions, name, tweener, step);
            }
        }

        /// <summary>
        /// The windows a turn action opens from the action menu: the power actions (ACT1..ACT6, a button each, then Confirm)
        /// and the exchanges; a button of the game screen opens each board (as the HUD's buttons do).
        /// </summary>
        private static void TurnWindows(GameObject hud)
        {
            var power = hud.GetComponentsInChildren<PowerActionsManager>(true)[0];
            foreach (var (data, i) in Array<PowerActionData>(power, "powerActionDatas", 6).Select((d, i) => (d, i)))
            {
                Text(data.gameObject, "Label", "ACT" + (i + 1));
                data.gameObject.AddComponent<Button>().onClick.AddListener(data.OnClick);
            }
            SetField(power, "actionGraphics", Enumerable.Range(0, 6).Select(i => Child(power.gameObject, "actionGraphic" + i)).ToArray());
            Button powerConfirm = (Button)Get(power, "confirmButton");
            Text(powerConfirm.gameObject, "Label", "Confirm");
            powerConfirm.onClick.AddListener(power.ConfirmClicked);
            ((Button)Get(power, "emptyActionToggle")).onClick.AddListener(power.ToggleOnlyBlock);
            Button(hud, "PowerActionsButton", power.PowerActionsClicked, "Power actions");

            var exchanges = hud.GetComponentsInChildren<ExchangesManager>(true)[0];
            foreach (var (data, i) in Array<ExchangeActionData>(exchanges, "exchangeActionDatas", 8).Select((d, i) => (d, i)))
            {
                Text(data.gameObject, "Label", ScriptLocalization.Get("Exchange" + i));
                data.gameObject.AddComponent<Animator>();
                data.gameObject.AddComponent<Button>().onClick.AddListener(data.OnClick);
            }
            Button exchangeConfirm = (Button)Get(exchanges, "confirmButton");
            Text(exchangeConfirm.gameObject, "Label", "Confirm");
            exchangeConfirm.onClick.AddListener(exchanges.ConfirmClicked);
            ((Button)Get(exchanges, "mermaidButton")).onClick.AddListener(exchanges.MermaidClicked);
            Button(hud, "ExchangesButton", exchanges.ExchangesClicked, "Exchanges");
        }

        /// <summary>A window of the game screen: an object named after the manager, in a panel that moves in and out or not.</summary>
        private static Component Window(GameObject parent, Type manager, bool panel)
        {
            GameObject go = panel ? Panel(parent, manager.Name.Replace("Manager", ""), false).gameObject : Child(parent, manager.Name.Replace("Manager", ""));
            return go.AddComponent(manager);
        }

        /// <summary>The array field of count new children with a T each (e.g. the player rows of a window).</summary>
        private static T[] Array<T>(Component owner, string field, int count) where T : Component
        {
            T[] items = Enumerable.Range(0, count).Select(i => Child(owner.gameObject, field + i))
                .Select(go => typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>()).ToArray();
            SetField(owner, field, items);
            return items;
        }

        /// <summary>A button with a label (its name unless given) that calls clicked.</summary>
        private static Button Button(GameObject parent, string name, Action clicked, string label = null)
        {
            var button = Add<Button>(parent, name);
            Text(button.gameObject, "Label", label ?? name);
            button.onClick.AddListener(clicked);
            return button;
        }

        /// <summary>A switch of the main menu: shows the setting, and a click changes it.</summary>
        private static void Switch(GameObject parent, string name, bool isOn, System.Action<bool> changed)
        {
            var toggle = Add<Toggle>(parent, name);
            toggle.isOn = isOn;
            toggle.onValueChanged.AddListener(changed);
        }

        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        private static zfUGUITweener Panel(GameObject parent, string name, bool shown)
        {
            var tweener = Add<zfUGUITweener>(parent, name);
            tweener.Shown = shown;
            return tweener;
        }

        private static Text Text(GameObject parent, string name, string text)
        {
            var t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        /// <summary>Adds a step to the named transition (a new transition the first time).</summary>
        private static void Transition(zfTransitionQueueManager manager, string name, zfUGUITweener tweener, string transitionName)
        {
            var transition = manager.Transitions.FirstOrDefault(t => t.Name == name);
            if (transition == null)
            {
                transition = new zfTransitionQueueManager.Transition { Name = name };
                manager.Transitions.Add(transition);
            }
            transition.Steps.Add(new zfTransitionQueueManager.Step { Tweener = tweener, TransitionName = transitionName });
        }

        private static FieldInfo Field(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        private static void SetField(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        private static object Get(object target, string field)
        {
            return Field(target, field).GetValue(target);
        }
    }
}
