using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Preconditions;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// The actions of a turn off the map: a priest sent to a cult, the power actions (taken or only blocked), the
    /// exchanges, the special actions, the power preferences and the end of a turn. Special actions are the entries
    /// of Player.AdditionalActions, where the client indexes them: a bonus scroll's or FAV6's (by their data), and
    /// the faction's (Marker FactionAction, acting by the faction as MasterActions reads them).
    /// </summary>
    public partial class GameLogicController
    {
        // The factions with a special action of their own here (the Mermaids' and Shapeshifters': TryFireIceSpecialAction).
        private static readonly FactionType[] ActionFactions =
        {
            FactionType.Witches, FactionType.Auren, FactionType.Engineers, FactionType.Swarmlings, FactionType.ChaosMagicians, FactionType.Giants, FactionType.Nomads
        };

        internal static readonly Dictionary<RessourceType, int> OnePriest = new Dictionary<RessourceType, int> { { RessourceType.Priest, 1 } };

        // The exchanges in the client's order (Exchange0..7): 0 burns power (2 tokens out of bowl II, 1 of them into bowl
        // III); 6 and 7, the Alchemists', trade coins and VP.
        private static readonly (EnumerableActions Number, RessourceType Pay, int Paid, RessourceType Gain, int Gained)[] Exchanges =
        {
            (0, RessourceType.ManaBlue, 2, RessourceType.ManaRed, 1),
            (EnumerableActions.PowerForPriest, RessourceType.ManaRed, 5, RessourceType.Priest, 1),
            (EnumerableActions.PowerForWorker, RessourceType.ManaRed, 3, RessourceType.Worker, 1),
            (EnumerableActions.PowerForCoin, RessourceType.ManaRed, 1, RessourceType.Coin, 1),
            (EnumerableActions.PriestForWorker, RessourceType.Priest, 1, RessourceType.Worker, 1),
            (EnumerableActions.WorkerForCoin, RessourceType.Worker, 1, RessourceType.Coin, 1),
            (EnumerableActions.CoinForScore, RessourceType.Coin, 2, RessourceType.Coin, 0),
            (EnumerableActions.ScoreForCoin, RessourceType.Coin, 0, RessourceType.Coin, 1)
        };

        /// <summary>
        /// ACT1..ACT6 for Game.PowerActions: the power cost (PaymentDict and Preconditions[0], which the client
        /// lowers for PowerActionDiscount) and the effect: a bridge, 1 P, 2 W, 7 C, 1 or 2 spades (these also need
        /// a reachable field, the Conquest precondition the client drops when the action is only blocked).
        /// </summary>
        private static List<RENRATROActionBase> CreatePowerActions()
        {
            var actions = new List<RENRATROActionBase>
            {
                new RENRATROActionBase { Type = ActionType.PlaceBridge },
                new EarnRessourceAction { Type = ActionType.EarnRessource, RessourceDict = { { RessourceType.Priest, 1 } } },
                new EarnRessourceAction { Type = ActionType.EarnRessource, RessourceDict = { { RessourceType.Worker, 2 } } },
                new EarnRessourceAction { Type = ActionType.EarnRessource, RessourceDict = { { RessourceType.Coin, 7 } } },
                new TerraformAction { FreeAmount = 1 },
                new TerraformAction { FreeAmount = 2 }
            };
            int[] costs = { 3, 3, 4, 4, 4, 6 };
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].PaymentDict[RessourceType.ManaRed] = costs[i];
                actions[i].Preconditions.Add(new MinRessourcesPrecondition { MinRessources = { { RessourceType.ManaRed, costs[i] } } });
                if (actions[i] is TerraformAction)
                {
                    actions[i].Preconditions.Add(new RENRATROPreconditionBase { Type = PreconditionType.Conquest });
                }
            }
            return actions;
        }

        /// <summary>The exchanges of Game.ExchangeActions (see Exchanges); giving 1 VP needs 1 VP.</summary>
        private static List<RENRATROActionBase> CreateExchangeActions()
        {
            return Exchanges.Select(e =>
            {
                var action = new EarnRessourceAction { Type = ActionType.EarnRessource, enumerableNumber = e.Number };
                if (e.Paid > 0)
                {
                    action.PaymentDict[e.Pay] = e.Paid;
                }
                if (e.Gained > 0)
                {
                    action.RessourceDict[e.Gain] = e.Gained;
                }
                if (e.Number == EnumerableActions.ScoreForCoin)
                {
                    action.Preconditions.Add(new MinScorePrecondition { Amount = 1 });
                }
                return (RENRATROActionBase)action;
            }).ToList();
        }

        /// <summary>Send a priest to a free slot of the cult track chosen next (RequestCompleteChooseRessource).</summary>
        public static void RequestPlacePriest(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            BeginPriest(game, playerId, ActionType.PlacePriestForCult, mm);
        }

        /// <summary>Spend a priest for one step on the cult track chosen next; the priest returns to the supply.</summary>
        public static void RequestSpendPriest(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            BeginPriest(game, playerId, ActionType.SpendPriestForCult, mm);
        }

        /// <summary>Power action actionIndex (ACT1..ACT6) with its effect.</summary>
        public static void RequestPowerAction(Game game, Guid playerId, int actionIndex, IRENRATROMessageManager mm)
        {
            if (!TryPowerAction(game, playerId, actionIndex, true, mm))
            {
                AskCurrentDecision(game, mm);
            }
        }

        /// <summary>
        /// Power action actionIndex taken without its effect (the power screen's "empty action"): paid, and used up
        /// for the round, so nobody else can take it.
        /// </summary>
        public static void RequestBlockPowerAction(Game game, Guid playerId, int actionIndex, IRENRATROMessageManager mm)
        {
            if (!TryPowerAction(game, playerId, actionIndex, false, mm))
            {
                AskCurrentDecision(game, mm);
            }
        }

        /// <summary>
        /// Exchange actionIndex of Game.ExchangeActions (6 and 7 for the Alchemists only), free during the current
        /// player's turn, before or after the action; the decision the game waits for is asked again.
        /// </summary>
        public static void RequestExchangeAction(Game game, Guid playerId, int actionIndex, IRENRATROMessageManager mm)
        {
            Player player = game.GamePhase == GamePhases.PlayGame && playerId == game.CurrentPlayer ? game.Players[playerId] : null;
            var exchange = player != null && !player.HasPassed && actionIndex >= 0 && actionIndex < game.ExchangeActions.Count
                && (actionIndex < 6 || player.Faction == FactionType.Alchemists) ? game.ExchangeActions[actionIndex] as EarnRessourceAction : null;
            int score = exchange?.enumerableNumber == EnumerableActions.CoinForScore ? 1 : exchange?.enumerableNumber == EnumerableActions.ScoreForCoin ? -1 : 0;
            if (exchange != null && exchange.PaymentDict.All(p => player.Ressources[(int)p.Key] >= p.Value) && player.Score + score >= 0)
            {
                var source = (IncomeSource)((int)IncomeSource.Exchange_1 + actionIndex);
                if (exchange.PaymentDict.Count > 0)
                {
                    Pay(game, player, exchange.PaymentDict, source, mm);
                }
                AddScore(player, score, source, mm);
                if (exchange.RessourceDict.Count > 0 && EarnWithUnlocks(game, player, new Dictionary<RessourceType, int>(exchange.RessourceDict), source, false, mm))
                {
                    return;
                }
            }
            AskCurrentDecision(game, mm);
        }

        /// <summary>
        /// The special action Player.AdditionalActions[additionalActionIndex], once per round (the Engineers' bridge
        /// as often as bridges are left): a scroll's spade (BeginTerraform) or cult step, FAV6's cult step, or the
        /// faction's action (Witches' ride, Swarmlings' free trading house, Nomads' sandstorm, Giants' 2 spades, Auren's
        /// 2 cult steps, Chaos Magicians' double action, Engineers' bridge for 2 W).
        /// </summary>
        public static void RequestSpecialAction(Game game, Guid playerId, int additionalActionIndex, IRENRATROMessageManager mm)
        {
            if (TryFireIceSpecialAction(game, playerId, additionalActionIndex, mm))
            {
                return;
            }
            Player player = MayAct(game, playerId) ? game.Players[playerId] : null;
            RENRATROActionBase action = player != null && additionalActionIndex >= 0 && additionalActionIndex < player.AdditionalActions.Count
                ? player.AdditionalActions[additionalActionIndex] : null;
            FactionType faction = action?.Marker == MarkerType.FactionAction ? player.Faction : FactionType.None;
            bool repeatable = faction == FactionType.Engineers;
            bool known = faction == FactionType.None ? action is TerraformAction || action is EarnChosenCultAction : ActionFactions.Contains(faction);
            if (action == null || !known || action.Exhausted && !repeatable || !Allowed(game, player, action)
                || action is TerraformAction && player.Faction == FactionType.Riverwalkers
                || repeatable && player.Ressources[(int)RessourceType.BuiltBridges] >= 3)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            if (action.PaymentDict.Count > 0)
            {
                Pay(game, player, action.PaymentDict, IncomeSource.None, mm);
            }
            action.Exhausted = !repeatable;
            switch (faction)
            {
                case FactionType.None:
                    if (action is TerraformAction spade)
                    {
                        BeginTerraform(game, player, spade.FreeAmount, true, mm);
                    }
                    else
                    {
                        BeginEarnChosenCult(game, player, ((EarnChosenCultAction)action).Amount, mm);
                    }
                    break;
                case FactionType.Witches:
                    BeginFreeDwelling(game, player, player.Homefield, mm);
                    break;
                case FactionType.Swarmlings:
                    BeginFreeUpgradeToTradeHouse(game, player, mm);
                    break;
                case FactionType.Nomads:
                    BeginSandstorm(game, player, mm);
                    break;
                case FactionType.Giants:
                    BeginTerraform(game, player, 2, true, mm);
                    break;
                case FactionType.Auren:
                    BeginEarnChosenCult(game, player, 2, mm);
                    break;
                case FactionType.ChaosMagicians:
                    game.RoundDescription.DoubleAction = true;
                    mm.DisplayDoubleAction(playerId);
                    mm.InteractionPlayerTurn(playerId, true, true);
                    break;
                case FactionType.Engineers:
                    BeginPlaceBridge(game, player, mm);
                    break;
            }
        }

        /// <summary>
        /// Stores a player's power preferences (any time; the client sends them with each end of turn): the most VP
        /// paid for power without asking, refusing power from Shapeshifters / Cultists, always asking, and keeping
        /// the key instead of reaching 10 on Air, Fire, Earth, Water.
        /// </summary>
        public static void RequestSetPowerPreferences(Game game, Guid playerId, int scoreSacrifice, bool rejectShapeshifters, bool rejectCultists,
            bool manualPower, bool rejectAir10, bool rejectFire10, bool rejectEarth10, bool rejectWater10, IRENRATROMessageManager mm)
        {
            if (!game.Players.TryGetValue(playerId, out Player player))
            {
                return;
            }
            player.ScoreSacrificeForPower = Math.Max(0, scoreSacrifice);
            player.RejectPowerFromShapeshifters = rejectShapeshifters;
            player.RejectPowerFromCultist = rejectCultists;
            player.ManualPower = manualPower;
            player.RejectAir10 = rejectAir10;
            player.RejectFire10 = rejectFire10;
            player.RejectEarth10 = rejectEarth10;
            player.RejectWater10 = rejectWater10;
        }

        /// <summary>
        /// A cult track (Fire..Air) for the pending choice of RoundDescription.ActionToComplete: the slot of a placed
        /// priest (the best free one: 3 or 2 steps; the priest stays and lowers the priest limit), a spent priest
        /// (1 step), or an EarnChosenCultAction's steps. Then the action ends (after the power offers still open).
        /// </summary>
        public static void RequestCompleteChooseRessource(Game game, RessourceType chosenRessource, Guid playerId, IRENRATROMessageManager mm)
        {
            RENRATROActionBase pending = game.RoundDescription.ActionToComplete;
            bool cult = chosenRessource >= RessourceType.Fire && chosenRessource <= RessourceType.Air;
            if (game.GamePhase != GamePhases.PlayGame || pending == null || playerId != game.RoundDescription.CurrentPlayerID || !cult)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            Player player = game.Players[playerId];
            if (pending is PayChosenCultAction pay)
            {
                PayCult(game, player, pay, chosenRessource, mm);
                return;
            }
            List<PriestSlot> slots = new[] { game.FirePriestSlots, game.WaterPriestSlots, game.EarthPriestSlots, game.AirPriestSlots }[chosenRessource - RessourceType.Fire];
            int slot = slots.FindIndex(s => s.Owner == Guid.Empty);
            bool done = pending.Type == ActionType.EarnChosenCult
                || (pending.Type == ActionType.SpendPriestForCult || pending.Type == ActionType.PlacePriestForCult && slot >= 0)
                    && Pay(game, player, OnePriest, IncomeSource.None, mm);
            if (!done)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            int steps = pending is EarnChosenCultAction earn ? earn.Amount : 1;
            if (pending.Type == ActionType.PlacePriestForCult)
            {
                slots[slot].Owner = playerId;
                player.Ressources[(int)RessourceType.PriestsOwned]--;
                steps = slots[slot].Amount;
                mm.DisplayPriestPlaced(playerId, chosenRessource, slot);
            }
            if (!(pending is EarnChosenCultAction) && player.Faction == FactionType.Acolytes && player.Ressources[(int)RessourceType.CastleCounter] > 0)
            {
                steps++;
            }
            AdvanceCult(game, player, chosenRessource, steps, mm);
            if (pending is EarnChosenCultAction)
            {
                // A cult step may come amid the power offers of a build (Cultists): they go on, then the action ends.
                EndMapAction(game, mm);
            }
            else
            {
                FinishAction(game, player, mm);
            }
        }

        /// <summary>The player chooses a cult track for amount steps (RequestCompleteChooseRessource); the action then ends.</summary>
        internal static void BeginEarnChosenCult(Game game, Player player, int amount, IRENRATROMessageManager mm)
        {
            game.RoundDescription.ActionToComplete = new EarnChosenCultAction { Amount = amount };
            game.RoundDescription.CurrentPlayerID = player.Id;
            mm.InteractionEarnChosenCult(player.Id, amount);
        }

        /// <summary>The current player may start an action: the action phase, no action taken or pending, not passed.</summary>
        private static bool MayAct(Game game, Guid playerId)
        {
            RoundDescription round = game.RoundDescription;
            return game.GamePhase == GamePhases.PlayGame && playerId == game.CurrentPlayer && !round.WaitingForEndTurn
                && round.ActionToComplete == null && !game.Players[playerId].HasPassed;
        }

        /// <summary>The action's preconditions hold and its cost is affordable (free conversions included); nothing is changed.</summary>
        private static bool Allowed(Game game, Player player, RENRATROActionBase action)
        {
            return action.Preconditions.All(p => PreconditionController.EvaluatePrecondition(p, game, player, false))
                && PreconditionController.CheckRessourceAndPowerCosts(game, player, action.PaymentDict, false);
        }

        private static void BeginPriest(Game game, Guid playerId, ActionType type, IRENRATROMessageManager mm)
        {
            bool slotFree = new[] { game.FirePriestSlots, game.WaterPriestSlots, game.EarthPriestSlots, game.AirPriestSlots }
                .Any(slots => slots.Any(s => s.Owner == Guid.Empty));
            if (!MayAct(game, playerId) || type == ActionType.PlacePriestForCult && !slotFree
                || !PreconditionController.CheckRessourceAndPowerCosts(game, game.Players[playerId], OnePriest, false))
            {
                AskCurrentDecision(game, mm);
                return;
            }
            game.RoundDescription.ActionToComplete = new RENRATROActionBase { Type = type, PaymentDict = new Dictionary<RessourceType, int>(OnePriest) };
            game.RoundDescription.CurrentPlayerID = playerId;
            if (type == ActionType.PlacePriestForCult)
            {
                mm.InteractionPlacePriestForCult(playerId);
            }
            else
            {
                mm.InteractionSpendPriestForCult(playerId);
            }
        }

        /// <summary>
        /// A power action space not used this round (Yetis' stronghold: even if used) and its power, one less with
        /// PowerActionDiscount; what bowl III lacks is burnt from bowl II. With the effect also its other conditions: a
        /// bridge left for ACT1, spades usable and a field in reach for ACT5/ACT6.
        /// </summary>
        private static bool TryPowerAction(Game game, Guid playerId, int index, bool withEffect, IRENRATROMessageManager mm)
        {
            if (!MayAct(game, playerId) || index < 0 || index >= game.PowerActions.Count)
            {
                return false;
            }
            Player player = game.Players[playerId];
            RENRATROActionBase action = game.PowerActions[index];
            int[] r = player.Ressources;
            int power = action.PaymentDict[RessourceType.ManaRed] - (player.SpecialAbilities.Contains(SpecialAbility.PowerActionDiscount) ? 1 : 0);
            int burn = Math.Max(0, power - r[(int)RessourceType.ManaRed]);
            if (action.Exhausted && !player.SpecialAbilities.Contains(SpecialAbility.IgnoreExhausted) || r[(int)RessourceType.ManaBlue] < 2 * burn)
            {
                return false;
            }
            if (withEffect && action is TerraformAction)
            {
                MapController.SetOpenFieldsInRange(game, player, false);
            }
            if (withEffect && (action is TerraformAction && player.Faction == FactionType.Riverwalkers
                || action.Type == ActionType.PlaceBridge && r[(int)RessourceType.BuiltBridges] >= 3
                || !action.Preconditions.Where(p => p.Type != PreconditionType.MinRessources).All(p => PreconditionController.EvaluatePrecondition(p, game, player, false))))
            {
                return false;
            }
            SpendPower(player, power, mm);
            action.Exhausted = true;
            if (!withEffect)
            {
                FinishAction(game, player, mm);
            }
            else if (action is EarnRessourceAction earn)
            {
                if (!EarnWithUnlocks(game, player, new Dictionary<RessourceType, int>(earn.RessourceDict), IncomeSource.PowerAction1 + index, true, mm))
                {
                    FinishAction(game, player, mm);
                }
            }
            else if (action is TerraformAction spades)
            {
                BeginTerraform(game, player, spades.FreeAmount, true, mm);
            }
            else
            {
                BeginPlaceBridge(game, player, mm);
            }
            return true;
        }

        /// <summary>
        /// Spends power from bowl III to bowl I, burning from bowl II what bowl III lacks (2 tokens of bowl II per
        /// token: one removed from the game, one spent). Shown as ManaRed and ManaBurn (both halves of the burnt tokens).
        /// </summary>
        private static void SpendPower(Player player, int power, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            int burn = Math.Max(0, power - r[(int)RessourceType.ManaRed]);
            r[(int)RessourceType.ManaBlue] -= 2 * burn;
            r[(int)RessourceType.ManaRed] -= power - burn;
            r[(int)RessourceType.ManaBlack] += power;
            var paid = new Dictionary<RessourceType, int>();
            if (power > burn)
            {
                paid[RessourceType.ManaRed] = power - burn;
            }
            if (burn > 0)
            {
                paid[RessourceType.ManaBurn] = 2 * burn;
            }
            mm.DisplayPayedRessources(player.Id, paid);
        }

        /// <summary>
        /// The decision the action phase waits for (the end of the turn is asked before): the pending choice of
        /// ActionToComplete as the client's RevertToLastStadium asks it, or the current player's next action.
        /// </summary>
        private static void AskTurnDecision(Game game, IRENRATROMessageManager mm)
        {
            RENRATROActionBase pending = game.RoundDescription.ActionToComplete;
            Guid chooser = game.RoundDescription.CurrentPlayerID;
            switch (pending)
            {
                case null:
                    mm.InteractionPlayerTurn(game.CurrentPlayer, true, true);
                    break;
                case EarnChosenCultAction cult:
                    mm.InteractionEarnChosenCult(chooser, cult.Amount);
                    break;
                case OptionalAction optional:
                    mm.InteractionOptional(chooser, optional.LocaString, optional.LocaValue);
                    break;
                case TerraformAction terraform:
                    mm.InteractionChooseTerraformField(chooser, terraform.EndOfRound);
                    break;
                case TerraformToColorAction terraform:
                    mm.InteractionChooseTerraformField(chooser, terraform.EndOfRound);
                    break;
                default:
                    if (pending.Type == ActionType.PlacePriestForCult)
                    {
                        mm.InteractionPlacePriestForCult(chooser);
                    }
                    else if (pending.Type == ActionType.SpendPriestForCult)
                    {
                        mm.InteractionSpendPriestForCult(chooser);
                    }
                    else if (pending.Type == ActionType.RiverwalkerPlaceHouse)
                    {
                        mm.InteractionRiverwalkerPlaceHouse(chooser);
                    }
                    else if (pending.Type == ActionType.Pass)
                    {
                        mm.InteractionExchangeScroll(chooser);
                    }
                    break;
            }
        }

        /// <summary>
        /// The turn goes to the next player in turn order who has not passed (the current one again when all others
        /// have); when everybody has passed the round ends (EndRound).
        /// </summary>
        private static void NextPlayerTurn(Game game, IRENRATROMessageManager mm)
        {
            game.RoundDescription.WaitingForEndTurn = false;
            List<Guid> order = game.PlayerOrder;
            int current = order.IndexOf(game.CurrentPlayer);
            Guid next = Enumerable.Range(1, order.Count).Select(i => order[(current + i) % order.Count])
                .FirstOrDefault(id => !game.Players[id].HasPassed);
            if (next == Guid.Empty)
            {
                EndRound(game, mm);
                return;
            }
            game.CurrentPlayer = next;
            mm.InteractionPlayerTurn(next, false, false);
        }
    }
}
