using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Preconditions;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>Whether a player may take an action now and can pay it (free conversions included).</summary>
    public static class PreconditionController
    {
        private const int AdditionalCostLength = 20;

        /// <summary>
        /// All preconditions hold, an upgrade's building is below its limit and the payment is affordable; the conversions
        /// the payment needs are left in RoundDescription.AdditionalActionCostAsArray. Exhausted is not checked (callers weigh IgnoreExhausted).
        /// </summary>
        public static bool CheckAllPreconditions(RENRATROActionBase action, Game game, Player player)
        {
            if (action == null)
            {
                return false;
            }
            var preconditions = action.Preconditions ?? new List<RENRATROPreconditionBase>();
            // Power actions (the only ones with MinRessources) may burn from bowl II what bowl III lacks: see that case.
            return preconditions.All(p => EvaluatePrecondition(p, game, player, true))
                && !(action is UpgradeBuildingAction upgrade && !GameLogicController.CanHold(player, upgrade.ToBuilding))
                && (preconditions.Any(p => p.Type == PreconditionType.MinRessources) || CheckRessourceAndPowerCosts(game, player, action.PaymentDict, true));
        }

        /// <summary>
        /// The player can pay cost from Player.Ressources (power costs from bowl III), covering shortages with the
        /// free conversions 5 PW -> P, 1 P or 3 PW -> W, 1 W, 1 P or 1 PW -> C (no burning). With setAdditionalCost
        /// the conversions go to RoundDescription.AdditionalActionCostAsArray as the change to the cost
        /// (e.g. Coin -2, ManaRed +2); all zero when nothing is converted or the cost can't be paid.
        /// </summary>
        public static bool CheckRessourceAndPowerCosts(Game game, Player player, Dictionary<RessourceType, int> cost, bool setAdditionalCost)
        {
            int[] have = player.Ressources;
            var need = new int[have.Length];
            foreach (KeyValuePair<RessourceType, int> pair in cost ?? new Dictionary<RessourceType, int>())
            {
                need[(int)pair.Key] += Math.Max(0, pair.Value);
            }
            var extra = new int[AdditionalCostLength];
            bool affordable = true;
            for (int i = 0; i < have.Length; i++)
            {
                bool convertible = i == (int)RessourceType.Coin || i == (int)RessourceType.Worker || i == (int)RessourceType.Priest;
                affordable &= convertible || have[i] >= need[i];
            }
            int priestsShort = Math.Max(0, need[(int)RessourceType.Priest] - have[(int)RessourceType.Priest]);
            int priestsSpare = Math.Max(0, have[(int)RessourceType.Priest] - need[(int)RessourceType.Priest]);
            int workersShort = Math.Max(0, need[(int)RessourceType.Worker] - have[(int)RessourceType.Worker]);
            int workersSpare = Math.Max(0, have[(int)RessourceType.Worker] - need[(int)RessourceType.Worker]);
            int coinsShort = Math.Max(0, need[(int)RessourceType.Coin] - have[(int)RessourceType.Coin]);
            int priestsToWorkers = Math.Min(priestsSpare, workersShort);
            int workersToCoins = Math.Min(workersSpare, coinsShort);
            int priestsToCoins = Math.Min(priestsSpare - priestsToWorkers, coinsShort - workersToCoins);
            int power = 5 * priestsShort + 3 * (workersShort - priestsToWorkers) + coinsShort - workersToCoins - priestsToCoins;
            affordable &= have[(int)RessourceType.ManaRed] - need[(int)RessourceType.ManaRed] >= power;
            if (affordable)
            {
                extra[(int)RessourceType.Priest] = priestsToWorkers + priestsToCoins - priestsShort;
                extra[(int)RessourceType.Worker] = workersToCoins - workersShort;
                extra[(int)RessourceType.Coin] = -coinsShort;
                extra[(int)RessourceType.ManaRed] = power;
            }
            if (setAdditionalCost && game.RoundDescription != null)
            {
                game.RoundDescription.AdditionalActionCostAsArray = affordable ? extra : new int[AdditionalCostLength];
            }
            return affordable;
        }

        /// <summary>The player can pay Amount spades: Amount x ShovelWorkerCost workers, Darklings a priest each, Riverwalkers never.</summary>
        public static bool EvaluateCanAffordShovelPrecondition(CanAffordShovelOrHousePrecondition precondition, Game game, Player player)
        {
            if (precondition.Amount <= 0)
            {
                return true;
            }
            if (player.Faction == FactionType.Riverwalkers)
            {
                return false;
            }
            var cost = player.Faction == FactionType.Darklings
                ? new Dictionary<RessourceType, int> { { RessourceType.Priest, precondition.Amount } }
                : new Dictionary<RessourceType, int> { { RessourceType.Worker, precondition.Amount * player.ShovelWorkerCost } };
            return CheckRessourceAndPowerCosts(game, player, cost, false);
        }

        /// <summary>
        /// One precondition: MinRessources (as a cost, see CheckRessourceAndPowerCosts), MinScore (VP), CanAffordShovelOrHouse
        /// (Amount spades, or a dwelling: fewer than 8 built, its cost and a free field of the home terrain in reach), MermaidCityConnection (a river cell
        /// founds a town), Conquest (a dwelling left and a reachable free field), ConquestOrTradehouse (that, or a
        /// dwelling to upgrade with fewer than 4 trading houses built).
        /// </summary>
        public static bool EvaluatePrecondition(RENRATROPreconditionBase precondition, Game game, Player player, bool setAdditionalCost)
        {
            int[] have = player.Ressources;
            bool conquest = have[(int)RessourceType.HouseCounter] < 8 && player.OpenFieldsInRange.Count + player.FieldsInTeleportRange.Count > 0;
            switch (precondition.Type)
            {
                case PreconditionType.MinRessources:
                    // A power action's power: what bowl III lacks is burnt from bowl II, 2 tokens each (as TryPowerAction).
                    var min = new Dictionary<RessourceType, int>(((MinRessourcesPrecondition)precondition).MinRessources);
                    int burn = Math.Max(0, (min.TryGetValue(RessourceType.ManaRed, out int red) ? red : 0) - have[(int)RessourceType.ManaRed]);
                    min[RessourceType.ManaRed] = red - burn;
                    return have[(int)RessourceType.ManaBlue] >= 2 * burn && CheckRessourceAndPowerCosts(game, player, min, setAdditionalCost);
                case PreconditionType.MinScore:
                    return player.Score >= ((MinScorePrecondition)precondition).Amount;
                case PreconditionType.CanAffordShovelOrHouse:
                    return EvaluateCanAffordShovelPrecondition((CanAffordShovelOrHousePrecondition)precondition, game, player)
                        || (have[(int)RessourceType.HouseCounter] < 8 && player.BuildHouseAction != null
                            && CheckRessourceAndPowerCosts(game, player, player.BuildHouseAction.PaymentDict, false)
                            && player.OpenFieldsInRange.Any(id => game.Map.FieldsAsList[id].Color == GameLogicController.HomeColor(game, player)));
                case PreconditionType.MermaidCityConnection:
                    return MapController.GetMermaidRiverConnectionFields(game, player, true).Count > 0;
                case PreconditionType.Conquest:
                    return conquest;
                case PreconditionType.ConquestOrTradehouse:
                    return conquest || (have[(int)RessourceType.HouseCounter] > 0 && have[(int)RessourceType.TradeHouseCounter] < 4);
                default:
                    return true;
            }
        }
    }
}
