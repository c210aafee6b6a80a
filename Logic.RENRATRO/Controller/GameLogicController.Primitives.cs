using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>The bookkeeping every action shares: payments, score, cult steps and the end of an action.</summary>
    public partial class GameLogicController
    {
        /// <summary>Cult positions that pay power when reached or passed, and the power each pays.</summary>
        private static readonly int[] CultThresholds = { 3, 5, 7, 10 };
        private static readonly int[] CultThresholdPower = { 1, 2, 2, 3 };

        /// <summary>
        /// Pays cost, covering shortages with the free conversions PreconditionController chooses (power spent from
        /// bowl III, priests and workers turned into workers and coins); power paid goes from bowl III to bowl I.
        /// False and nothing changed when the player can't afford it.
        /// </summary>
        internal static bool Pay(Game game, Player player, Dictionary<RessourceType, int> cost, IncomeSource source, IRENRATROMessageManager mm)
        {
            if (!PreconditionController.CheckRessourceAndPowerCosts(game, player, cost, false))
            {
                return false;
            }
            PreconditionController.CheckRessourceAndPowerCosts(game, player, cost, true);
            int[] extra = game.RoundDescription.AdditionalActionCostAsArray;
            var paid = new Dictionary<RessourceType, int>();
            foreach (KeyValuePair<RessourceType, int> pair in cost.Where(c => c.Value > 0))
            {
                paid[pair.Key] = pair.Value;
            }
            for (int i = 0; i < extra.Length; i++)
            {
                if (extra[i] != 0)
                {
                    paid[(RessourceType)i] = (paid.TryGetValue((RessourceType)i, out int amount) ? amount : 0) + extra[i];
                }
            }
            game.RoundDescription.AdditionalActionCostAsArray = new int[extra.Length];
            int[] r = player.Ressources;
            foreach (KeyValuePair<RessourceType, int> pair in paid)
            {
                r[(int)pair.Key] -= pair.Value;
                if (pair.Key == RessourceType.ManaRed)
                {
                    r[(int)RessourceType.ManaBlack] += pair.Value;
                }
            }
            mm.DisplayPayedRessources(player.Id, paid.Where(p => p.Value != 0).ToDictionary(p => p.Key, p => p.Value));
            return true;
        }

        /// <summary>Score += amount, shown as earned (or paid when negative).</summary>
        internal static void AddScore(Player player, int amount, IncomeSource source, IRENRATROMessageManager mm)
        {
            if (amount == 0)
            {
                return;
            }
            player.Score += amount;
            if (amount > 0)
            {
                mm.DisplayEarnScore(player.Id, amount, source);
            }
            else
            {
                mm.DisplayPayedScore(player.Id, -amount);
            }
        }

        /// <summary>
        /// Moves the player up a cult track with the power of each threshold reached (3/5/7/10: 1/2/2/3 PW). Position
        /// 10 uses up a key and is free only while no other faction holds it, and not when the player chose to keep
        /// the key (Reject*10, the cult screen's toggles); otherwise the player stops at 9.
        /// </summary>
        internal static void AdvanceCult(Game game, Player player, RessourceType cult, int steps, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            int from = r[(int)cult];
            bool[] rejectTen = { player.RejectFire10, player.RejectWater10, player.RejectEarth10, player.RejectAir10 };
            bool topFree = r[(int)RessourceType.PriestKey] > 0 && !rejectTen[cult - RessourceType.Fire]
                && game.Players.Values.All(p => p == player || p.Ressources[(int)cult] < 10);
            int to = Math.Min(from + Math.Max(0, steps), topFree ? 10 : 9);
            if (to <= from)
            {
                return;
            }
            if (to == 10)
            {
                r[(int)RessourceType.PriestKey]--;
            }
            int power = Enumerable.Range(0, CultThresholds.Length)
                .Where(i => from < CultThresholds[i] && to >= CultThresholds[i])
                .Sum(i => CultThresholdPower[i]);
            var gain = new Dictionary<RessourceType, int> { { cult, to - from } };
            if (power > 0)
            {
                gain[RessourceType.ManaBlack] = power;
            }
            Earn(player, gain, IncomeSource.None, mm);
        }

        /// <summary>
        /// The player's action is over: the game waits for the end of the turn, or, after the first action of a
        /// double action, asks for the second one.
        /// </summary>
        internal static void FinishAction(Game game, Player player, IRENRATROMessageManager mm)
        {
            RoundDescription round = game.RoundDescription;
            round.ActionToComplete = null;
            if (round.DoubleAction)
            {
                round.DoubleAction = false;
                mm.InteractionPlayerTurn(player.Id, true, true);
                return;
            }
            round.WaitingForEndTurn = true;
            mm.DisplayActionEnded(player.Id);
        }
    }
}
