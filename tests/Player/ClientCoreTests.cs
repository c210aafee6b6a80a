using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Scripts.Commands;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using Newtonsoft.Json;
using Promises;
using Xunit;
using PlayerHost = Player.Host;

namespace Tests.Player
{
    /// <summary>MessageManager in the start program's scene, one for the class (SoundManager stays the process's first).</summary>
    public class ClientCoreTests
    {
        private static readonly PlayerHost host;
        private static MessageManager Mm => MessageManager.Instance;
        private static Game Game => GameHolder.Instance.GetCurrentGameData().Data;

        static ClientCoreTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()));
            host = new PlayerHost();
        }

        /// <summary>Logs "probe &lt;Seconds&gt;", settles Seconds later.</summary>
        private class Probe : ICommand
        {
            public int Seconds;
            public float Started, Settled;

            public Promise<Exception> Execute()
            {
                Started = UnityEngine.Time.time;
                var def = new Deferred<Exception>();
                Run.After(Seconds, () => { Settled = UnityEngine.Time.time; def.Resolve(); });
                return def.Promise();
            }

            public string MessageAsString() => "probe " + Seconds;
        }

        /// <summary>A local game of Ann and Bob, queued as the new-game screen's Start does; returns what its start showed.</summary>
        private static string NewGame(out Guid ann, out Guid bob)
        {
            var pics = new[] { "Ann", "Bob" }.Select(n => new PlayerIdNamePic { Id = Guid.NewGuid(), Name = n }).ToList();
            ann = pics[0].Id;
            bob = pics[1].Id;
            var data = new RENRATROAdditionalGameData { KeepPassOrder = true,
                MapDescriptor = MapReader.ReadMap(Mm.GameAssembly, JsonConvert.DeserializeObject<Dictionary<FactionType, int>>, "Map1") };
            return host.Run(() => Mm.DisplayStartGame(true, GameType.LocalGame, new Guid[0], pics, pics.Select(p => p.Id).ToArray(), Guid.NewGuid(), 0, data));
        }

        private static string Line(string term, params object[] args) => string.Format(ScriptLocalization.Get(term), args);
        private static string Asks(string name) => Line("InteractionChooseFactionCommand", name);
        private static string Picks(string name, FactionType f) => Line("DisplayFactionSelectedCommand", name, f);

        private static void InOrder(string log, params string[] lines)
        {
            int[] at = lines.Select(l => log.IndexOf(l, StringComparison.Ordinal)).ToArray();
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), log);
        }

        [Fact]
        public void NewLocalGameAsksEachPlayerForAFactionOnTheFactionScreen()
        {
            string start = NewGame(out Guid ann, out Guid bob);
            InOrder(start, Asks("Ann"), "Players/factionSelection/Witches/Label: Witches");
            Assert.Equal(GamePhases.ChooseFaction, Game.GamePhase);

            string log = host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            InOrder(log, Line("DisplayCompleteChooseBooleanCommand", "Ann", FactionType.Witches), Picks("Ann", FactionType.Witches), Asks("Bob"),
                "factionSelection/Witches/Label: (gone)");
            Assert.Equal(FactionType.Witches, Game.Players[ann].Faction);
            Assert.Equal(bob, Game.CurrentPlayer);
        }

        [Fact]
        public void QueueRunsCommandsInOrderEachAfterThePreviousSettled()
        {
            NewGame(out Guid ann, out Guid bob);
            Probe first = new Probe { Seconds = 1 }, second = new Probe();
            string log = host.Run(() =>
            {
                Mm.DisplayCompleteChooseFaction(FactionType.Witches, ann);
                Mm.DisplayCompleteChooseFaction(FactionType.Nomads, bob);
                Mm.TryInteraction(second);
                Mm.TryInteraction(first);
            });
            InOrder(log, "probe 1", "probe 0", Picks("Ann", FactionType.Witches), Picks("Bob", FactionType.Nomads));
            Assert.True(first.Settled >= first.Started + 1 && second.Started >= first.Settled);
            Assert.Equal(GamePhases.PlaceHouseFreely, Game.GamePhase);
        }

        [Fact]
        public void RequestsFromAnotherThreadRunOnTheFrameLoop()
        {
            NewGame(out Guid ann, out _);
            var queued = new ManualResetEventSlim();
            ThreadPool.QueueUserWorkItem(o => { Mm.RequestCompleteChooseFaction(FactionType.Witches, ann); queued.Set(); });
            Assert.True(queued.Wait(10000));
            Assert.False(Mm.AreQueuesEmpty());
            Assert.Equal(FactionType.None, Game.Players[ann].Faction);
            Assert.Contains(Asks("Bob"), host.Run(() => { }));
            Assert.Equal(FactionType.Witches, Game.Players[ann].Faction);
        }

        [Fact]
        public void CancelledDwellingPlacementIsAskedAgain()
        {
            NewGame(out Guid ann, out Guid bob);
            host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Nomads, bob));
            string field = PlayerHost.Visible().First(t => t.Value.EndsWith(" >")).Key.Replace("/Label", "");
            Assert.Contains("ConfirmView/Reject/Label: Reject", host.Step("click " + field));
            Assert.Contains(Line("InteractionPlaceHouseFreelyCommand", "Witches"), host.Step("click Game/MainGameScreen/ConfirmView/Reject"));
            Assert.EndsWith(" >", PlayerHost.Visible()[field + "/Label"]);

            host.Step("click " + field);
            host.Step("click Game/MainGameScreen/ConfirmView/Confirm");
            Assert.Contains(Game.Map.FieldsAsList, f => f.Owner == ann);
            Assert.True(LeftSideConsoleManager.Instance.EndTurnButton.interactable);
        }

        [Fact]
        public void DwellingIsBuiltThroughTheActionMenuAndTheTerraformScreen()
        {
            NewGame(out Guid ann, out Guid bob);
            host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Giants, bob));
            const string S = "click Game/MainGameScreen/", End = S + "LeftSideConsole/EndTurnButton";
            foreach (int f in new[] { 31, 43, 80, 68 })
            {
                new[] { "click Game/Map/Field" + f, S + "ConfirmView/Confirm", End }.ToList().ForEach(l => host.Step(l));
            }
            host.Run(() => Mm.RequestCompleteChooseInteger(0, bob));
            host.Step(End);
            host.Run(() => Mm.RequestCompleteChooseInteger(1, ann));
            new[] { S + "PlayerInfos/playerInfos0", S + "ActionView/Terraform", S + "ActionView/confirmButton", "click Game/Map/Field44",
                S + "TerraformView/Color0", S + "TerraformView/confirmButton" }.ToList().ForEach(l => host.Step(l));
            Assert.Contains("Build a dwelling", PlayerHost.Visible()["Game/MainGameScreen/YesNoActionPanel/QuestionText"]);
            host.Step(S + "YesNoActionPanel/YesButton");
            Assert.Equal(ann, Game.Map.FieldsAsList[44].Owner);
        }

        [Fact]
        public void WorkerIsExchangedForACoinOnTheExchangesBoard()
        {
            NewGame(out Guid ann, out Guid bob);
            host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            host.Run(() => Mm.RequestCompleteChooseFaction(FactionType.Giants, bob));
            const string S = "click Game/MainGameScreen/";
            foreach (int f in new[] { 31, 43, 80, 68 })
            {
                new[] { "click Game/Map/Field" + f, S + "ConfirmView/Confirm", S + "LeftSideConsole/EndTurnButton" }.ToList().ForEach(l => host.Step(l));
            }
            host.Run(() => Mm.RequestCompleteChooseInteger(0, bob));
            host.Step(S + "LeftSideConsole/EndTurnButton");
            host.Run(() => Mm.RequestCompleteChooseInteger(1, ann));
            int[] before = (int[])Game.Players[ann].Ressources.Clone();
            new[] { "ExchangesButton", "Exchanges/exchangeActionDatas5", "Exchanges/confirmButton" }.ToList().ForEach(l => host.Step(S + l));
            int[] r = Game.Players[ann].Ressources;
            Assert.Equal((before[(int)RessourceType.Worker] - 1, before[(int)RessourceType.Coin] + 1), (r[(int)RessourceType.Worker], r[(int)RessourceType.Coin]));
        }
    }
}
