using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using Decision = garvoVo.Logic.RENRATRO.AI.RENRATROAlphaAIMessageManager.Decision;

namespace garvoVo.Logic.RENRATRO.AI
{
    /// <summary>
    /// The search AI: a Monte-Carlo tree search with UCT and RAVE. The options of a decision come from the logic's own
    /// rules and model (PreconditionController, MapController, the players' actions and fields); each iteration applies
    /// the tree's options to a copy of the game through GameLogicController (RENRATROAlphaAIMessageManager records the
    /// decision asked next), then random options to the end of the next round (so a building's income counts) or Depth decisions; the leaf is valued by
    /// each seat's VP as the final scoring counts them. RAVE keeps each seat's all-moves-as-first values under
    /// MasterAction's index, across the decisions of a game (halved at each new search). GameState names the decision.
    /// </summary>
    public class RENRATROAlphaAI
    {
        public enum GameState
        {
            ChooseFaction,
            ChooseVulcanColor,
            ChooseNewHomeColor,
            ChooseNewPlacementSpecialAbility,
            PlaceHouseFreely,
            RiverwalkerPlaceHouse,
            ExchangeScroll,
            PlayerTurn,
            ChooseTerraformField,
            ChooseTerraformColor,
            ChoseBuildingToUpgrade,
            ChoseMiracle,
            ChoseCityBonus,
            Optional,
            PlacePriestForCult,
            SpendPriestForCult,
            EarnChosenCult,
            PayChosenCult,
            PlaceBridge,
            Teleport,
            MermaidCityConnection
        }

        /// <summary>What an answer is, sent as the client's message manager takes it.</summary>
        public enum Kind
        {
            Faction, Color, Integer, Integer2, Boolean, Cult, Terraform, Upgrade, Ship, Shovel, PlacePriest, SpendPriest, Power, Exchange, Special, Pass, EndTurn
        }

        /// <summary>An answer to a decision (A, B: its values) and its MasterAction index (-1: none).</summary>
        public class Option
        {
            public Kind Kind;
            public int A = -1;
            public int B = -1;
            public int Master = -1;

            /// <summary>Sends the answer as a person's click does: the message manager's Display... of it.</summary>
            public void Send(Guid playerId, IRENRATROMessageManager mm)
            {
                switch (Kind)
                {
                    case Kind.Faction: mm.DisplayCompleteChooseFaction((FactionType)A, playerId); break;
                    case Kind.Color: mm.DisplayCompleteChooseColor((FieldColor)A, playerId); break;
                    case Kind.Integer: mm.DisplayCompleteChooseInteger(A, playerId); break;
                    case Kind.Integer2: mm.DisplayCompleteChooseInteger2(A, B, playerId); break;
                    case Kind.Boolean: mm.DisplayCompleteChooseBoolean(A == 1, playerId); break;
                    case Kind.Cult: mm.DisplayCompleteChooseRessource((RessourceType)A, playerId); break;
                    case Kind.Terraform: mm.DisplayTerraform(playerId); break;
                    case Kind.Upgrade: mm.DisplayUpgradeBuilding(playerId, (BuildingType)A); break;
                    case Kind.Ship: mm.DisplayUpgradeShip(playerId); break;
                    case Kind.Shovel: mm.DisplayUpgradeShovel(playerId); break;
                    case Kind.PlacePriest: mm.DisplayPlacePriest(playerId); break;
                    case Kind.SpendPriest: mm.DisplaySpendPriest(playerId); break;
                    case Kind.Power: mm.DisplayPowerAction(playerId, A); break;
                    case Kind.Exchange: mm.DisplayExchangeAction(playerId, A); break;
                    case Kind.Special: mm.DisplaySpecialAction(playerId, A); break;
                    case Kind.Pass: mm.DisplayPass(playerId); break;
                    default: mm.DisplayEndTurn(playerId); break;
                }
            }

            public override string ToString()
            {
                return Kind + (A >= 0 ? " " + A : "") + (B >= 0 ? " " + B : "");
            }
        }

        /// <summary>A decision of the tree: the option that led to it, its seat, visits and each seat's summed value.</summary>
        private class Node
        {
            public Option Move;
            public Decision Decision;
            public List<Option> Untried;
            public readonly List<Node> Children = new List<Node>();
            public int Visits;
            public double[] Total = new double[5];
            public bool Dead;
        }

        private static readonly RessourceType[] Cults = { RessourceType.Fire, RessourceType.Water, RessourceType.Earth, RessourceType.Air };
        private const double Exploration = 0.5;
        private const double RaveBias = 0.01;

        /// <summary>Random decisions a playout makes at most (it also ends with the round).</summary>
        public int Depth = 60;
        /// <summary>The longest a decision may take.</summary>
        public TimeSpan TimeLimit = TimeSpan.FromSeconds(2.5);

        private readonly Random random;
        private readonly Dictionary<int, int> bridgeIndexDict = new Dictionary<int, int>();
        private RAVE rave;
        private List<Guid> seats;

        public RENRATROAlphaAI(int seed)
        {
            random = new Random(seed);
        }

        /// <summary>The answer to the decision asked in the game, after the given number of iterations; null when it has none.</summary>
        public Option Decide(Game game, Decision decision, int iterations)
        {
            Game start = new Game(game) { PreviousState = null, TurnSteps = null };
            var root = new Node { Decision = decision, Untried = Options(start, decision) };
            if (root.Untried.Count < 2)
            {
                return root.Untried.FirstOrDefault();
            }
            if (rave == null)
            {
                rave = new RAVE(start, bridgeIndexDict);
            }
            rave.reduceRaveCountsByFactor(0.5);
            seats = start.PlayerGuidsSorted;
            Stopwatch watch = Stopwatch.StartNew();
            for (int i = 0; i < iterations && watch.Elapsed < TimeLimit && !root.Dead; i++)
            {
                Iterate(start, root);
            }
            return root.Children.Where(c => !c.Dead).OrderByDescending(c => c.Visits).Select(c => c.Move).FirstOrDefault() ?? root.Untried.FirstOrDefault();
        }

        /// <summary>One iteration: down the tree by UCT-RAVE, one new node, a playout, the values back up and into RAVE.</summary>
        private void Iterate(Game start, Node root)
        {
            var game = new Game(start);
            var mm = new RENRATROAlphaAIMessageManager(game) { Asked = root.Decision };
            var path = new List<Node> { root };
            var moves = new List<(int Seat, int Master)>();
            Node node = root;
            while (!mm.Finished && mm.Asked != null)
            {
                node.Untried ??= Options(game, node.Decision);
                Node next = null;
                while (node.Untried.Count > 0 && next == null)
                {
                    Option option = Take(node.Untried, random.Next(node.Untried.Count));
                    if (mm.Apply(option))
                    {
                        next = new Node { Move = option, Decision = mm.Asked };
                        node.Children.Add(next);
                    }
                }
                if (next == null)
                {
                    next = node.Children.Where(c => !c.Dead).OrderByDescending(c => Uct(node, c)).FirstOrDefault();
                    if (next == null)
                    {
                        // No option at all: a dead end, which the choice above it avoids.
                        node.Dead = true;
                        break;
                    }
                    mm.Apply(next.Move);
                }
                moves.Add((Seat(node.Decision), next.Move.Master));
                path.Add(next);
                bool known = next.Visits > 0 && next.Decision != null && next.Decision.Same(mm.Asked);
                node = next;
                if (!known)
                {
                    break;
                }
            }
            Playout(game, mm, moves);
            double[] values = Values(game, mm);
            for (int i = path.Count - 1; i >= 0; i--)
            {
                path[i].Visits++;
                for (int s = 0; s < values.Length; s++)
                {
                    path[i].Total[s] += values[s];
                }
                path[i].Dead |= path[i].Untried?.Count == 0 && path[i].Children.Count > 0 && path[i].Children.All(c => c.Dead);
            }
            rave.clearUpdated();
            foreach ((int seat, int master) in moves.Where(m => m.Master >= 0 && m.Seat >= 0 && !rave.raveActionUpdated[m.Seat, m.Master]))
            {
                rave.updateRave(seat, master, (float)values[seat]);
            }
        }

        /// <summary>The child's value for the seat to decide: its mean blended with the seat's RAVE value, plus exploration.</summary>
        private double Uct(Node parent, Node child)
        {
            int seat = Seat(parent.Decision);
            double q = child.Total[seat] / Math.Max(1, child.Visits);
            int m = child.Move.Master;
            if (m >= 0 && rave.raveActionCount[seat, m] > 0)
            {
                double n = child.Visits, nr = rave.raveActionCount[seat, m];
                double beta = nr / (n + nr + RaveBias * n * nr);
                q = (1 - beta) * q + beta * rave.raveActionValues[seat, m];
            }
            return q + Exploration * Math.Sqrt(Math.Log(parent.Visits + 1) / Math.Max(1, child.Visits));
        }

        private int Seat(Decision decision)
        {
            return seats.IndexOf(decision.PlayerId);
        }

        /// <summary>Random options (rarely an exchange, mostly building on the field just transformed) to the end of the next round or Depth decisions.</summary>
        private void Playout(Game game, RENRATROAlphaAIMessageManager mm, List<(int Seat, int Master)> moves)
        {
            int round = game.RoundIndex;
            for (int d = 0; d < Depth && !mm.Finished && mm.Asked != null && game.RoundIndex <= round + 1; d++)
            {
                Decision decision = mm.Asked;
                List<Option> options = Options(game, decision);
                bool applied = false;
                while (options.Count > 0 && !applied)
                {
                    Option option = Take(options, Pick(game, decision, options));
                    applied = mm.Apply(option);
                    if (applied)
                    {
                        moves.Add((Seat(decision), option.Master));
                    }
                }
                if (!applied)
                {
                    return;
                }
            }
        }

        private int Pick(Game game, Decision decision, List<Option> options)
        {
            int i = random.Next(options.Count);
            if (options[i].Kind == Kind.Exchange && random.Next(10) > 0)
            {
                i = random.Next(options.Count);
            }
            if (decision.State == GameState.ChooseTerraformColor && random.Next(4) > 0)
            {
                int home = options.FindIndex(o => o.A == (int)HomeColor(game, game.Players[decision.PlayerId]));
                i = home >= 0 ? home : i;
            }
            return i;
        }

        private static Option Take(List<Option> options, int i)
        {
            Option option = options[i];
            options.RemoveAt(i);
            return option;
        }

        /// <summary>Each seat's value in 0..1: its VP as the final scoring counts them against the best other seat's.</summary>
        private double[] Values(Game game, RENRATROAlphaAIMessageManager mm)
        {
            if (!mm.Finished)
            {
                GameLogicController.FinalScoring(game, mm);
            }
            List<float> scores = game.PlayerGuidsSorted.Select(id => game.Players[id].Score).ToList();
            return scores.Select((s, i) => 0.5 + 0.5 * Math.Tanh((s - scores.Where((o, j) => j != i).DefaultIfEmpty(0).Max()) / 10.0)).ToArray();
        }

        /// <summary>
        /// The options of the decision, from the logic's rules and the model (an answer the logic still refuses is dropped
        /// where it is tried): fields in reach, colours, free scrolls, tiles, cults, bridges, yes/no, and on a player's turn
        /// every action the player can do now, as the action menu offers them.
        /// </summary>
        public List<Option> Options(Game game, Decision decision)
        {
            Player player = game.Players[decision.PlayerId];
            var list = new List<Option>();
            void Add(Kind kind, int a = -1, int b = -1, RENRATROActionBase act = null)
            {
                int master;
                try
                {
                    master = MasterAction.MasterAppropriateAction(decision.State, game, player, a, b, (RessourceType)a, (FieldColor)a, (FactionType)a, a == 1,
                        decision.LocaString ?? "", decision.Value, bridgeIndexDict, act);
                }
                catch (Exception)
                {
                    master = -1;
                }
                list.Add(new Option { Kind = kind, A = a, B = b, Master = master < (int)MasterAction.MasterActionNum.NUM_MASTER_ACTIONS ? master : -1 });
            }
            void AddFields(IEnumerable<int> fields)
            {
                foreach (int id in fields.Distinct())
                {
                    Add(Kind.Integer, id);
                }
            }
            List<MapField> map = game.Map.FieldsAsList;
            switch (decision.State)
            {
                case GameState.ChooseFaction:
                    Enumerable.Range(0, (int)FactionType.None).ToList().ForEach(f => Add(Kind.Faction, f));
                    break;
                case GameState.ChooseVulcanColor:
                case GameState.ChooseNewHomeColor:
                case GameState.ChooseNewPlacementSpecialAbility:
                case GameState.ChooseTerraformColor:
                    Enumerable.Range((int)FieldColor.Fields, FieldColor.Desert - FieldColor.Fields + 1).ToList().ForEach(c => Add(Kind.Color, c));
                    if (decision.State == GameState.ChooseTerraformColor && (player.Homefield == FieldColor.Ice || player.Homefield == FieldColor.Volcano))
                    {
                        Add(Kind.Color, (int)player.Homefield);
                    }
                    break;
                case GameState.PlaceHouseFreely:
                    FieldColor color = (game.RoundDescription.ActionToComplete as TerraformToColorAction)?.TargetColor ?? HomeColor(game, player);
                    AddFields(map.Where(f => f.Color == color && f.Owner == Guid.Empty).Select(f => f.Id));
                    break;
                case GameState.RiverwalkerPlaceHouse:
                    AddFields(MapController.GetOpenFieldsInRiverwalkerRange(game, player, game.GamePhase != GamePhases.PlayGame));
                    break;
                case GameState.ExchangeScroll:
                    AddFields(Enumerable.Range(0, game.RoundScrolls.Count).Where(i => game.RoundScrolls[i].CurrentOwner == Guid.Empty));
                    break;
                case GameState.ChooseTerraformField:
                    // Fields the pending spades reach: of the player's terrain, or with a spade free or affordable.
                    var spades = game.RoundDescription.ActionToComplete as TerraformAction;
                    bool spade = spades == null || spades.FreeAmount > 0 || CanDig(game, player);
                    AddFields(player.OpenFieldsInRange.Concat(player.FieldsInTeleportRange).Concat(spades == null
                        ? player.OwnedFields.SelectMany(id => map[id].NeighborIds).Where(id => map[id].Owner == Guid.Empty) : new int[0])
                        .Where(id => spade || map[id].Color == HomeColor(game, player)));
                    break;
                case GameState.Teleport:
                    AddFields(player.FieldsInTeleportRange);
                    break;
                case GameState.ChoseBuildingToUpgrade:
                    AddFields(player.OwnedFields.Where(id => map[id].Building == decision.From));
                    break;
                case GameState.ChoseMiracle:
                    AddFields(Enumerable.Range(0, 12).Where(i => !player.ClaimedMiracles.Contains(i)));
                    break;
                case GameState.ChoseCityBonus:
                    AddFields(Enumerable.Range(0, 8));
                    break;
                case GameState.MermaidCityConnection:
                    AddFields(MapController.GetMermaidRiverConnectionFields(game, player, false));
                    break;
                case GameState.Optional:
                    Add(Kind.Boolean, 1);
                    Add(Kind.Boolean, 0);
                    break;
                case GameState.PlaceBridge:
                    foreach (MapField field in player.OwnedFields.Select(id => map[id]))
                    {
                        field.Locked.Where(l => l.Value).ToList().ForEach(l => Add(Kind.Integer2, field.Id, l.Key));
                    }
                    break;
                case GameState.PlayerTurn:
                    TurnOptions(game, player, decision, Add);
                    break;
                default:
                    Cults.ToList().ForEach(c => Add(Kind.Cult, (int)c));
                    break;
            }
            return list;
        }

        /// <summary>
        /// A turn's options as the action menu offers them (PreconditionController): terraform and build, shipping and
        /// spades, upgrades, priests, power actions, special actions, the affordable exchanges, pass; once the action
        /// is done, the end of the turn.
        /// </summary>
        private static void TurnOptions(Game game, Player player, Decision decision, Action<Kind, int, int, RENRATROActionBase> add)
        {
            if (decision.Value == 1 || game.RoundDescription.WaitingForEndTurn)
            {
                add(Kind.EndTurn, -1, -1, null);
                return;
            }
            bool Can(RENRATROActionBase action) => action != null && !action.Exhausted && PreconditionController.CheckAllPreconditions(action, game, player);
            MapController.SetOpenFieldsInRange(game, player, false);
            if (Can(player.TerraformAction))
            {
                add(Kind.Terraform, -1, -1, player.TerraformAction);
            }
            int boat = player.CurrentBoat - player.MinBoat;
            if (boat < player.UpgradeBoatActions.Count && Can(player.UpgradeBoatActions[boat]))
            {
                add(Kind.Ship, -1, -1, player.UpgradeBoatActions[boat]);
            }
            if (player.ShovelWorkerCost > player.MinShovelWorkerCost && Can(player.UpgradeShovelAction))
            {
                add(Kind.Shovel, -1, -1, player.UpgradeShovelAction);
            }
            foreach (var upgrade in new[] { player.BuildTradeHouseAction, player.BuildTempleAction, player.BuildCastleAction, player.BuildSanctuaryAction }.OfType<UpgradeBuildingAction>().Where(Can))
            {
                add(Kind.Upgrade, (int)upgrade.ToBuilding, -1, upgrade);
            }
            if (PreconditionController.CheckRessourceAndPowerCosts(game, player, GameLogicController.OnePriest, false))
            {
                add(Kind.PlacePriest, -1, -1, new RENRATROActionBase { Type = ActionType.PlacePriestForCult });
                add(Kind.SpendPriest, -1, -1, new RENRATROActionBase { Type = ActionType.SpendPriestForCult });
            }
            for (int i = 0; i < game.PowerActions.Count; i++)
            {
                if (Can(game.PowerActions[i]))
                {
                    add(Kind.Power, i, -1, game.PowerActions[i]);
                }
            }
            for (int i = 0; i < player.AdditionalActions.Count; i++)
            {
                if (Can(player.AdditionalActions[i]))
                {
                    add(Kind.Special, i, -1, player.AdditionalActions[i]);
                }
            }
            // The exchanges the turn can use: those that give what a building or upgrade lacks (the Alchemists' VP trades too).
            var lacking = new[] { player.BuildHouseAction, player.BuildTradeHouseAction, player.BuildTempleAction, player.BuildCastleAction, player.BuildSanctuaryAction,
                player.UpgradeShovelAction, boat < player.UpgradeBoatActions.Count ? player.UpgradeBoatActions[boat] : null }
                .Where(a => a != null).SelectMany(a => a.PaymentDict).Where(p => player.Ressources[(int)p.Key] < p.Value).Select(p => p.Key).ToList();
            for (int i = 0; i < game.ExchangeActions.Count && (i < 6 || player.Faction == FactionType.Alchemists); i++)
            {
                var exchange = (EarnRessourceAction)game.ExchangeActions[i];
                if ((i >= 6 || exchange.RessourceDict.Keys.Any(lacking.Contains)) && PreconditionController.CheckRessourceAndPowerCosts(game, player, exchange.PaymentDict, false))
                {
                    add(Kind.Exchange, i, -1, game.ExchangeActions[i]);
                }
            }
            add(Kind.Pass, -1, -1, new RENRATROActionBase { Type = ActionType.Pass });
        }

        /// <summary>Whether the player can pay a spade (PreconditionController).</summary>
        private static bool CanDig(Game game, Player player)
        {
            return PreconditionController.EvaluateCanAffordShovelPrecondition(new CanAffordShovelOrHousePrecondition { Amount = 1 }, game, player);
        }

        /// <summary>The terrain the player builds on (an ice, volcano or colourless faction's chosen one).</summary>
        public static FieldColor HomeColor(Game game, Player player)
        {
            return player.Homefield == FieldColor.Ice ? game.ColorToIce
                : player.Homefield == FieldColor.Volcano ? game.ColorToVolcano
                : player.Homefield == FieldColor.Colorless ? game.ColorToColorless : player.Homefield;
        }
    }
}
