using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Scripts.Commands;
using garvoVo.Logic.RENRATRO.Model;
using Promises;
using Xunit;
using PlayerHost = Player.Host;

namespace Tests.Player
{
    /// <summary>MessageManager in the start program's scene.</summary>
    [Collection("Screens")]
    public class ClientCoreTests
    {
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

        private static string Asks(string name) => Screens.Line("InteractionChooseFactionCommand", name);
        private static string Picks(string name, FactionType f) => Screens.Line("DisplayFactionSelectedCommand", name, f);

        private static void InOrder(string log, params string[] lines)
        {
            int[] at = lines.Select(l => log.IndexOf(l, StringComparison.Ordinal)).ToArray();
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), log);
        }

        [Fact]
        public void NewLocalGameAsksEachPlayerForAFactionOnTheFactionScreen()
        {
            string start = Screens.NewGame(out Guid ann, out Guid bob);
            InOrder(start, Asks("Ann"), "Players/factionSelection/Witches/Label: Witches");
            Assert.Equal(GamePhases.ChooseFaction, Screens.Game.GamePhase);

            string log = Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            InOrder(log, Screens.Line("DisplayCompleteChooseBooleanCommand", "Ann", FactionType.Witches), Picks("Ann", FactionType.Witches), Asks("Bob"),
                "factionSelection/Witches/Label: (gone)");
            Assert.Equal(FactionType.Witches, Screens.Game.Players[ann].Faction);
            Assert.Equal(bob, Screens.Game.CurrentPlayer);
        }

        [Fact]
        public void QueueRunsCommandsInOrderEachAfterThePreviousSettled()
        {
            Screens.NewGame(out Guid ann, out Guid bob);
            Probe first = new Probe { Seconds = 1 }, second = new Probe();
            string log = Screens.Host.Run(() =>
            {
                Screens.Mm.DisplayCompleteChooseFaction(FactionType.Witches, ann);
                Screens.Mm.DisplayCompleteChooseFaction(FactionType.Nomads, bob);
                Screens.Mm.TryInteraction(second);
                Screens.Mm.TryInteraction(first);
            });
            InOrder(log, "probe 1", "probe 0", Picks("Ann", FactionType.Witches), Picks("Bob", FactionType.Nomads));
            Assert.True(first.Settled >= first.Started + 1 && second.Started >= first.Settled);
            Assert.Equal(GamePhases.PlaceHouseFreely, Screens.Game.GamePhase);
        }

        [Fact]
        public void RequestsFromAnotherThreadRunOnTheFrameLoop()
        {
            Screens.NewGame(out Guid ann, out _);
            var queued = new ManualResetEventSlim();
            ThreadPool.QueueUserWorkItem(o => { Screens.Mm.RequestCompleteChooseFaction(FactionType.Witches, ann); queued.Set(); });
            Assert.True(queued.Wait(10000));
            Assert.False(Screens.Mm.AreQueuesEmpty());
            Assert.Equal(FactionType.None, Screens.Game.Players[ann].Faction);
            Assert.Contains(Asks("Bob"), Screens.Host.Run(() => { }));
            Assert.Equal(FactionType.Witches, Screens.Game.Players[ann].Faction);
        }

        [Fact]
        public void CancelledDwellingPlacementIsAskedAgain()
        {
            Screens.NewGame(out Guid ann, out Guid bob);
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Witches, ann));
            Screens.Host.Run(() => Screens.Mm.RequestCompleteChooseFaction(FactionType.Nomads, bob));
            string field = PlayerHost.Visible().First(t => t.Value.EndsWith(" >")).Key.Replace("/Label", "");
            Assert.Contains("ConfirmView/Reject/Label: Reject", Screens.Host.Step("click " + field));
            Assert.Contains(Screens.Line("InteractionPlaceHouseFreelyCommand", "Witches"), Screens.Host.Step("click Game/MainGameScreen/ConfirmView/Reject"));
            Assert.EndsWith(" >", PlayerHost.Visible()[field + "/Label"]);

            Screens.Host.Step("click " + field);
            Screens.Host.Step("click Game/MainGameScreen/ConfirmView/Confirm");
            Assert.Contains(Screens.Game.Map.FieldsAsList, f => f.Owner == ann);
            Assert.True(LeftSideConsoleManager.Instance.EndTurnButton.interactable);
        }

        [Fact]
        public void DwellingIsBuiltThroughTheActionMenuAndTheTerraformScreen()
        {
            Screens.Round1(out Guid ann, out _);
            const string S = Screens.S;
            Screens.Steps(S + "PlayerInfos/playerInfos0", S + "ActionView/Terraform", S + "ActionView/confirmButton", "click Game/Map/Field44",
                S + "TerraformView/Color0", S + "TerraformView/confirmButton");
            Assert.Contains("Build a dwelling", PlayerHost.Visible()["Game/MainGameScreen/YesNoActionPanel/QuestionText"]);
            Screens.Host.Step(S + "YesNoActionPanel/YesButton");
            Assert.Equal(ann, Screens.Game.Map.FieldsAsList[44].Owner);
        }

        [Fact]
        public void WorkerIsExchangedForACoinOnTheExchangesBoard()
        {
            Screens.Round1(out Guid ann, out _);
            const string S = Screens.S;
            int[] before = (int[])Screens.Game.Players[ann].Ressources.Clone();
            Screens.Steps(S + "ExchangesButton", S + "Exchanges/exchangeActionDatas5", S + "Exchanges/confirmButton");
            int[] r = Screens.Game.Players[ann].Ressources;
            Assert.Equal((before[(int)RessourceType.Worker] - 1, before[(int)RessourceType.Coin] + 1), (r[(int)RessourceType.Worker], r[(int)RessourceType.Coin]));
        }

        // A block forced on top with a delayed Ok: another block asked meanwhile, with a button or without, is refused and the Ok comes.
        [Fact]
        public void ABlockForcedOnTopKeepsItsDelayedOk()
        {
            Screens.ToMenu();
            LoadingBlockerManager blocker = LoadingBlockerManager.Instance;
            foreach (Action other in new Action[] { () => blocker.ShowBlock("Other"), () => blocker.ShowBlock("Other", "Cancel", blocker.HideBlock) })
            {
                Screens.Host.Run(() =>
                {
                    blocker.ShowBlock("Forced", "Ok", blocker.HideBlock, 1f, true);
                    other();
                });
                Assert.Equal(("Forced", true), (blocker.TextField.text, blocker.ActionButton.gameObject.activeSelf));
                Screens.Host.Run(blocker.ButtonClicked);
            }
        }

        // Two sounds of one name (copied sound objects): the start program still reports what changed.
        [Fact]
        public void TwoSoundsOfOneNameAreReported()
        {
            var twins = new[] { new UnityEngine.GameObject("Twin"), new UnityEngine.GameObject("Twin") };
            Assert.Contains("sound: Twin plays", Screens.Host.Run(() => Array.ConvertAll(twins, t => t.AddComponent<UnityEngine.AudioSource>())[1].Play()));
            Array.ForEach(twins, UnityEngine.Object.Destroy);
        }
    }
}
