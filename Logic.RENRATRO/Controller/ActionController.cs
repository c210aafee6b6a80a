using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>Income as the screens preview it: the incomes of buildings, favour tiles and scroll, and the round's cult reward.</summary>
    public static class ActionController
    {
        // The cult reward of each round scoring tile (Game.RoundBonuses: 0..8 = SCORE1..SCORE9): per full multiple of
        // Per on the Cult track, Amount of Reward. Spade rewards (SCORE2, SCORE6, SCORE8) are no income; SCORE9 pays per
        // priest on a cult slot.
        private static readonly (RessourceType Cult, int Per, RessourceType Reward, int Amount)[] CultRewards =
        {
            (RessourceType.Earth, 1, RessourceType.Coin, 1),
            (RessourceType.Earth, 4, RessourceType.Coin, 0),
            (RessourceType.Water, 4, RessourceType.Priest, 1),
            (RessourceType.Fire, 2, RessourceType.Worker, 1),
            (RessourceType.Fire, 4, RessourceType.ManaBlack, 4),
            (RessourceType.Water, 4, RessourceType.Coin, 0),
            (RessourceType.Air, 2, RessourceType.Worker, 1),
            (RessourceType.Air, 4, RessourceType.Coin, 0),
            (RessourceType.Priest, 1, RessourceType.Coin, 2)
        };

        /// <summary>One income action with the sum of the amounts of incomeActions (the game, player and label don't change the sum).</summary>
        public static EarnRessourceAction MergeIncomeActions(Game game, Player player, List<EarnRessourceAction> incomeActions, IncomeSource source)
        {
            var merged = new EarnRessourceAction();
            foreach (KeyValuePair<RessourceType, int> pair in incomeActions.Where(a => a != null).SelectMany(a => a.RessourceDict))
            {
                merged.RessourceDict[pair.Key] = merged.RessourceDict.GetValueOrDefault(pair.Key) + pair.Value;
            }
            return merged;
        }

        /// <summary>Adds to income what the current round's scoring tile pays the player for its cult positions after the round (rounds 1 to 5).</summary>
        public static void AddRoundIncomeToIncome(Game game, Player player, EarnRessourceAction income)
        {
            if (game.RoundIndex < 0 || game.RoundIndex > 4 || game.RoundIndex >= game.RoundBonuses.Count)
            {
                return;
            }
            (RessourceType cult, int per, RessourceType reward, int amount) = CultRewards[game.RoundBonuses[game.RoundIndex]];
            int count = cult == RessourceType.Priest
                ? new[] { game.FirePriestSlots, game.WaterPriestSlots, game.EarthPriestSlots, game.AirPriestSlots }.Sum(slots => slots.Count(s => s.Owner == player.Id))
                : player.Ressources[(int)cult];
            if (amount * (count / per) > 0)
            {
                income.RessourceDict[reward] = income.RessourceDict.GetValueOrDefault(reward) + amount * (count / per);
            }
        }
    }
}
