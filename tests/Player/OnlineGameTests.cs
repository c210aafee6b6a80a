using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.RENRATROHubs;
using Assets.Scripts.RENRATROScreens;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Social;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Profile;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Net.Net;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Player
{
    /// <summary>Online games between this scene's account (Ann's device) and Bob's account, on a server folder of the test's own.</summary>
    [Collection("Screens")]
    public class OnlineGameTests : IDisposable
    {
        private const string Menu = "click Canvas/Menu/";
        private readonly Guid ann, bob = Guid.NewGuid();

        public OnlineGameTests()
        {
            Screens.ToMenu();
            // The options other tests may have left: Map1 without Fire & Ice, seats in the order chosen.
            UnityEngine.PlayerPrefs.SetString("Map", "Map1");
            UnityEngine.PlayerPrefs.SetInt("FireIce", 0);
            UnityEngine.PlayerPrefs.SetInt("Shuffle", 0);
            Environment.SetEnvironmentVariable("GAME_SERVER_DIR", Directory.CreateTempSubdirectory().FullName);
            Social.Register(bob, "Bob", "renratro");
            ann = LocalAccount.Id;
            Social.Register(ann, "Ann", "renratro");
            Social.PublishFriendRequest(new FriendInfoSignal(new FriendInfo { garvoVoAccountID = bob }));
            As(bob, () => Social.AnswerFriendRequest(new AnswerFriendRequestSignal(true, false, ann)));
        }

        public void Dispose()
        {
            Screens.ToMenu();
            Directory.Delete(ServerStore.Folder, true);
            Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
        }

        private static void As(Guid account, Action call)
        {
            Guid signedIn = ServerStore.SignedIn;
            ServerStore.SignedIn = account;
            call();
            ServerStore.SignedIn = signedIn;
        }

        /// <summary>Ann creates a custom game with Bob through the menu; returns its id.</summary>
        private static Guid CustomGame()
        {
            Start();
            return AnotherCustomGame();
        }

        private static void Start()
        {
            Screens.Host.Start();
            Screens.Steps("click Canvas/Intro/ProductLogo/Continue");
            Screens.Host.Run(() => zfTransitionQueueManager._.Play("MenuStart"));
        }

        private static Guid AnotherCustomGame()
        {
            Screens.Steps(Menu + "MainMenu/Online", Menu + "Online/CustomGame", Menu + "NewGame/PlayerContainer/Player(Clone)", Menu + "NewGame/StartButton");
            return GameHolder.Instance.CurrentGameGuid;
        }

        private void Giants(Guid id)
        {
            As(bob, () => MessageManager.GameHub.SendTurnStep(new TurnStepSignal { GameId = id, TurnStep = new TurnStep { Actions = { new RequestCompleteChooseFactionSignal { FactionType = FactionType.Giants } } } }));
        }

        private static T Answer<T>(Promises.Promise<T> promise)
        {
            T value = default(T);
            promise.Done(v => value = v);
            return value;
        }

        private static string State(Game game) => JsonConvert.SerializeObject(new object[] { game.Players, game.Map.FieldsAsList, game.CurrentPlayer });

        [Fact]
        public void TurnStepsSentByOneAccountRebuildTheSameGameForTheOther()
        {
            Guid id = CustomGame();
            Screens.Steps(Screens.S + "Players/factionSelection/Witches", Screens.S + "RaceView/AcceptButton");
            Assert.Single(MessageManager.GameHub.Record(id).TurnSteps);
            // Bob's turn, sent from his device: Ann's client fetches it and shows the game at its new state.
            Giants(id);
            Screens.Steps("wait 3");
            Assert.Equal(FactionType.Giants, Screens.Game.Players[bob].Faction);
            Screens.Steps("click Game/Map/Field31", Screens.S + "ConfirmView/Confirm", Screens.End);
            Assert.Equal(3, MessageManager.GameHub.Record(id).TurnSteps.Count);
            Assert.Equal(State(Screens.Game), State(RENRATROGameHub.Rebuild(MessageManager.GameHub.Record(id))));
        }

        [Fact]
        public void ATurnEndedAfterTheOtherGaveUpIsRefusedAndTheGameShowsItsEnd()
        {
            Guid id = CustomGame();
            Screens.Steps(Screens.S + "Players/factionSelection/Witches", Screens.S + "RaceView/AcceptButton");
            Giants(id);
            Screens.Steps("wait 3", "click Game/Map/Field31", Screens.S + "ConfirmView/Confirm");
            As(bob, () => MessageManager.GameHub.SendTurnStep(new TurnStepSignal { GameId = id, GameEnded = true, TurnStep = new TurnStep { Actions = { new RequestSurrenderSignal { PlayerId = bob } } } }));
            Screens.Steps(Screens.End);
            Assert.True(MessageManager.GameHub.Record(id).GameEnded);
            Assert.True(Screens.Game.Players[bob].DroppedOut);
        }

        [Fact]
        public void AnInvitationRejectedRemovesTheGameFromBoth()
        {
            Guid id = CustomGame();
            Screens.ToMenu();
            As(bob, () =>
            {
                ChatThreadMessage invitation = Answer(Social.RequestNotificationsThreadForUser(new StringSignal("renratro"))).ChatThread.ChatMessages.Single();
                var row = new UnityEngine.GameObject("Invitation").AddComponent<GameInviteNotification>();
                row.Init(invitation, true);
                row.Reject();
                Assert.Empty(Social.Account(bob).Notifications.ChatMessages);
                Assert.Empty(Answer(MessageManager.GameHub.MyGamesAsTurnSteps(new EmptySignal())).Games);
            });
            Screens.Steps(Menu + "MainMenu/Online", Menu + "Online/MyGames");
            Assert.False(GameHolder.Instance.Games.ContainsKey(id));
            Assert.Empty(Answer(MessageManager.GameHub.MyGamesAsTurnSteps(new EmptySignal())).Games);
        }

        [Fact]
        public void AnotherAccountsTurnInAGameNotOnScreenLeadsTheNextGameButtonToIt()
        {
            Guid first = CustomGame();
            Screens.Steps(Screens.S + "Players/factionSelection/Witches", Screens.S + "RaceView/AcceptButton", Screens.S + "MenuButton", Screens.S + "Menu/ToMainMenu");
            AnotherCustomGame();
            Giants(first);
            Screens.Steps("wait 3", Screens.S + "GoToNextGame");
            Assert.Equal(first, GameHolder.Instance.CurrentGameGuid);
        }

        [Fact]
        public void AnInvitationsNotificationOpensTheOnlineGamesFromAGameOnScreen()
        {
            CustomGame();
            Screens.Steps("wait 5");
            RENRATROAdditionalGameData data = NewGameManager.Options(new[] { bob, ann }.Select(id => new PlayerIdNamePic { Id = id }).ToList(), GameType.OnlineGame);
            data.MapDescriptor = null;
            As(bob, () => MessageManager.GameHub.CreateCustomGame(new CreateCustomGameSignal { AdditionalGameData = data }));
            Screens.Steps("wait 3", "click Canvas/Notification/Open");
            Assert.Equal(Guid.Empty, GameHolder.Instance.CurrentGameGuid);
            Assert.Equal(data.GameId, OnlinePlayManagerBase<Game, garvoVo.Logic.RENRATRO.Model.Player, Statistics>.Instance.Invitations.Single().GameId);
        }

        /// <summary>Bob waits in matchmaking, Ann searches through the menu: the game opens on her screen; returns its id.</summary>
        private Guid Matchmade()
        {
            RENRATROAdditionalGameData data = NewGameManager.Options(new List<PlayerIdNamePic> { new PlayerIdNamePic { Id = bob, Name = "Bob" } }, GameType.Casual);
            data.MapDescriptor = null;
            As(bob, () => MessageManager.GameHub.MatchMake(new CreateCustomGameSignal { AdditionalGameData = data, Settings = string.Join(",", data.MapName, data.FireAndIceExpansion, data.KeepPassOrder, data.UseMapScores) }));
            Start();
            Screens.Steps(Menu + "MainMenu/Online", Menu + "Online/Matchmaking/Search");
            return GameHolder.Instance.CurrentGameGuid;
        }

        [Fact]
        public void SeatingAnAccountEndsItsOtherSearches()
        {
            RENRATROAdditionalGameData loonLakes = NewGameManager.Options(new List<PlayerIdNamePic> { new PlayerIdNamePic { Id = ann } }, GameType.Casual);
            loonLakes.MapDescriptor = null;
            As(ann, () => MessageManager.GameHub.MatchMake(new CreateCustomGameSignal { AdditionalGameData = loonLakes, Settings = "LoonLakes" }));
            Matchmade();
            Assert.Empty(ServerStore.All<CreateCustomGameSignal>(GameHub.Waiting));
        }

        [Fact]
        public void AnEndedMatchmakingGameLeftIsArchived()
        {
            Guid id = Matchmade();
            Screens.Game.MetaGameInfos.GameEnded = true;
            Screens.Host.Run(() => MainGameScreenManager._.DisplayEndGame());
            Screens.Steps(Screens.S + "EndGameControls/endButton");
            Assert.Contains(id, Social.Account(ann).Archived);
        }

        [Fact]
        public void GivingUpEndsTheGameOnTheServerWithTheOneWhoGaveUpLast()
        {
            Guid id = Matchmade();
            Screens.Steps(Screens.S + "MenuButton", Screens.S + "Menu/Surrender", Screens.S + "YesNoActionPanel/YesButton");
            TurnStepAdditionalDataTuple record = MessageManager.GameHub.Record(id);
            Assert.True(record.GameEnded);
            Assert.True(RENRATROGameHub.Rebuild(record).Players[ann].DroppedOut);
            Assert.Equal(2, ServerStore.Read<GameResult>(Ratings.Results, id).Ranks[ann]);
        }

        /// <summary>A matchmade game in which Bob chose his faction and Ann's turn was due a minute ago; back at the menu.</summary>
        private Guid Overdue()
        {
            Guid id = Matchmade();
            Screens.ToMenu();
            As(bob, () => MessageManager.GameHub.SendTurnStep(new TurnStepSignal { GameId = id, NextPlayer = ann, NextTurnDueTime = DateTime.UtcNow.AddMinutes(-1).Ticks,
                TurnStep = new TurnStep { Actions = { new RequestCompleteChooseFactionSignal { FactionType = FactionType.Giants } } } }));
            return id;
        }

        // A taken-over game that cannot be rebuilt here (its map unreadable): the account's other games are listed all the same.
        [Fact]
        public void AnAiGameThatCannotBeReadLeavesTheOtherGamesListed()
        {
            Guid id = Overdue();
            string file = Path.Combine(ServerStore.Folder, GameHub.Games, id + ".json");
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"Map1\"", "\"NoMap\""));
            Guid custom = AnotherCustomGame();
            Screens.ToMenu();
            GameHolder.Instance.Games.Remove(custom);
            Screens.Steps(Menu + "MainMenu/Online", Menu + "Online/MyGames");
            Assert.True(GameHolder.Instance.Games.Remove(custom));
            GameHolder.Instance.Games.Remove(id);
        }

        [Fact]
        public void AnOverdueTurnIsTakenOverByAnAiThatTheSeatsOwnDevicePlays()
        {
            Guid id = Overdue();
            Screens.Steps(Menu + "MainMenu/Online", Menu + "Online/MyGames");
            Screens.Steps(Menu + "Running/Games/Game" + (UnityEngine.GameObject.Find("Canvas/Menu/Running/Games").transform.childCount - 1), "wait 5");
            TurnStepAdditionalDataTuple record = MessageManager.GameHub.Record(id);
            Assert.Equal(ann, record.TurnSteps[1].Actions.OfType<NotifyAiTakeOverMessage>().Single().PlayerId);
            Assert.NotEqual(FactionType.None, RENRATROGameHub.Rebuild(record).Players[ann].Faction);
        }

        /// <summary>Both accounts' moves stored on the server, as their clients send them: the README's setup (Ann Witches, Bob Giants), then more.</summary>
        private static void Played(Guid id, params garvoVoMessageBase[] more)
        {
            var step = new TurnStep { Actions = { new RequestCompleteChooseFactionSignal { FactionType = FactionType.Witches }, new RequestCompleteChooseFactionSignal { FactionType = FactionType.Giants } } };
            step.Actions.AddRange(new[] { 31, -1, 43, 80, -1, 68, -1, 0, -1, 1 }.Select(i => i < 0 ? (garvoVoMessageBase)new RequestEndTurnSignal() : new RequestCompleteChooseIntegerSignal { Id = i }));
            step.Actions.AddRange(more);
            MessageManager.GameHub.SendTurnStep(new TurnStepSignal { GameId = id, TurnStep = step });
        }

        [Fact]
        public void APowerOfferToTheWaitingAccountIsAskedOnItsClientAndItsAnswerSent()
        {
            Guid id = CustomGame();
            Played(id, new RequestTerraformSignal(), new RequestCompleteChooseIntegerSignal { Id = 44 }, new RequestCompleteChooseColorSignal { FieldColor = FieldColor.Forest },
                new RequestCompleteChooseBooleanSignal { Boolean = true }, new RequestEndTurnSignal(), new RequestUpgradeBuildingSignal { BuildingType = BuildingType.TradeHouse }, new RequestCompleteChooseIntegerSignal { Id = 43 });
            Screens.Steps("wait 3", Screens.S + "YesNoActionPanel/YesButton");
            Assert.IsType<RequestCompleteChooseBooleanSignal>(MessageManager.GameHub.Record(id).TurnSteps.Last().Actions.Single());
        }

        [Fact]
        public void AMoveEndingInTheOtherAccountsPowerOfferIsSentWithinItsInputLine()
        {
            // Ann's trading house, Bob's beside it (Ann refuses his offer); Ann's temple and favour tile end in Bob's offer.
            Guid id = CustomGame();
            Played(id, new RequestUpgradeBuildingSignal { BuildingType = BuildingType.TradeHouse }, new RequestCompleteChooseIntegerSignal { Id = 31 }, new RequestEndTurnSignal(),
                new RequestUpgradeBuildingSignal { BuildingType = BuildingType.TradeHouse }, new RequestCompleteChooseIntegerSignal { Id = 43 }, new RequestCompleteChooseBooleanSignal { Boolean = false }, new RequestEndTurnSignal());
            Screens.Steps("wait 3", Screens.S + "PlayerInfos/playerInfos0", Screens.S + "ActionView/UpgradeBuilding", Screens.S + "ActionView/confirmButton", "click Game/Map/Field31",
                Screens.S + "CastleTemplePanel/TempleButton", Screens.S + "ConfirmView/Confirm", Screens.S + "Miracles/miraclesContainer/Miracle_10(Clone)", Screens.S + "Miracles/confirmButton");
            Assert.Equal(2, MessageManager.GameHub.Record(id).TurnSteps.Count);
        }

        [Fact]
        public void AMapClickOnTheOtherAccountsTurnIsRefusedAndSendsNothing()
        {
            Guid id = CustomGame();
            Played(id);
            Screens.Steps("wait 3", Screens.S + "PlayerInfos/playerInfos0", Screens.S + "ActionView/Pass", Screens.S + "ActionView/confirmButton");
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseInteger(2, ann));
            Screens.Steps(Screens.End, "click Game/Map/Field31", Screens.S + "ConfirmView/Confirm", "wait 1");
            Assert.Equal(2, MessageManager.GameHub.Record(id).TurnSteps.Count);
            Assert.Empty(Screens.Mm.QueuedServerMessages);
        }

        [Fact]
        public void EndTurnIsNotOfferedForTheOtherAccountsSeat()
        {
            Guid id = CustomGame();
            Played(id, new RequestPassSignal(), new RequestCompleteChooseIntegerSignal { Id = 2 }, new RequestEndTurnSignal(), new RequestPassSignal(), new RequestCompleteChooseIntegerSignal { Id = 3 });
            Assert.StartsWith("Not on screen", Screens.Steps("wait 3", Screens.End));
        }

        [Fact]
        public void AFriendRequestAfterARejectedOneIsNotifiedAgain()
        {
            Start();
            Action ask = () => As(bob, () => Social.PublishFriendRequest(new FriendInfoSignal(new FriendInfo { garvoVoAccountID = ann })));
            As(bob, () => Social.RemoveFriend(new GuidSignal(ann)));
            ask();
            Screens.Steps("wait 5");
            Social.AnswerFriendRequest(new AnswerFriendRequestSignal(false, false, bob));
            Screens.Steps("wait 5");
            ask();
            Assert.Contains("Bob asks", Screens.Steps("wait 3"));
        }
    }
}
