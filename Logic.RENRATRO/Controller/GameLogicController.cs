using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// The rules. The client hands each answer of a player to a static Request* method; the logic changes the game
    /// and tells the message manager what happened (Display*, shown after the call returns, in that order) and whose
    /// decision comes next (Interaction*). A refused answer (wrong player or phase, choice not allowed) leaves the
    /// game unchanged and asks the pending decision again. Creation and setup: GameLogicController.Setup.cs.
    /// </summary>
    public partial class GameLogicController
    {
        /// <summary>Asks the decision the game waits for (a new game: the first player's faction).</summary>
        public void StartGame(Game game, IRENRATROMessageManager mm)
        {
            AskCurrentDecision(game, mm);
        }

        /// <summary>A colour: an F&amp;I faction's terrain in the setup; in the action phase a transformed field's.</summary>
        public static void RequestCompleteChooseColor(Game game, FieldColor color, Guid playerId, IRENRATROMessageManager mm)
        {
            bool done = false;
            switch (game.GamePhase)
            {
                case GamePhases.ChooseFaction:
                    done = TryChooseFactionColor(game, color, playerId, mm);
                    break;
                case GamePhases.ChooseVulcanColor:
                    done = TryChooseVulcanColor(game, color, playerId, mm);
                    break;
                case GamePhases.PlayGame:
                    done = TryCompleteMapColor(game, color, playerId, mm);
                    break;
            }
            if (!done)
            {
                AskCurrentDecision(game, mm);
            }
        }

        /// <summary>
        /// A number: the Ice Maidens' favour tile, the field of an initial dwelling, the index of a bonus scroll in
        /// Game.RoundScrolls; in the action phase the new scroll of a pass, a field to transform, upgrade or build on, a
        /// favour tile (0..11), a town tile (0..7) or the Mermaids' river cell.
        /// </summary>
        public static void RequestCompleteChooseInteger(Game game, int value, Guid playerId, IRENRATROMessageManager mm)
        {
            bool done = false;
            switch (game.GamePhase)
            {
                case GamePhases.ChooseFaction:
                    done = TryChooseStartMiracle(game, value, playerId, mm);
                    break;
                case GamePhases.PlaceHouseFreely:
                    done = TryPlaceInitialDwelling(game, value, playerId, mm);
                    break;
                case GamePhases.ExchangeScroll:
                    done = TryTakeInitialScroll(game, value, playerId, mm);
                    break;
                case GamePhases.PlayGame:
                    done = TryPassScroll(game, value, playerId, mm) || TryCompleteMapInteger(game, value, playerId, mm);
                    break;
            }
            if (!done)
            {
                AskCurrentDecision(game, mm);
            }
        }

        /// <summary>The current player ends the turn the game waits for (RoundDescription.WaitingForEndTurn); else ignored.</summary>
        public static void RequestEndTurn(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            if (playerId != game.CurrentPlayer || !game.RoundDescription.WaitingForEndTurn)
            {
                return;
            }
            switch (game.GamePhase)
            {
                case GamePhases.PlaceHouseFreely:
                case GamePhases.ExchangeScroll:
                    game.RoundDescription.WaitingForEndTurn = false;
                    ContinueSetup(game, mm);
                    break;
                case GamePhases.PlayGame:
                    NextPlayerTurn(game, mm);
                    break;
            }
        }

        /// <summary>Asks for the decision the game waits for: the end of the turn, or the phase's interaction.</summary>
        private static void AskCurrentDecision(Game game, IRENRATROMessageManager mm)
        {
            Guid current = game.CurrentPlayer;
            if (game.RoundDescription.WaitingForEndTurn)
            {
                mm.DisplayActionEnded(current);
                return;
            }
            switch (game.GamePhase)
            {
                case GamePhases.ChooseFaction:
                    AskFactionDecision(game, mm);
                    break;
                case GamePhases.ChooseVulcanColor:
                    mm.InteractionChooseVulcanColor(current);
                    break;
                case GamePhases.PlaceHouseFreely:
                    mm.InteractionPlaceHouseFreely(current);
                    break;
                case GamePhases.ExchangeScroll:
                    mm.InteractionExchangeScroll(current);
                    break;
                case GamePhases.PlayGame:
                    if (!AskMapDecision(game, mm))
                    {
                        AskTurnDecision(game, mm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts the next round (the order in Game.PlayerOrder): income, +1 coin on each bonus scroll left in the
        /// supply, every once-per-round action usable again, then the first player's turn.
        /// </summary>
        private static void StartRound(Game game, IRENRATROMessageManager mm)
        {
            game.GamePhase = GamePhases.PlayGame;
            game.RoundIndex++;
            game.PassOrder.Clear();
            mm.DisplayNewRound();
            foreach (Guid id in game.PlayerOrder)
            {
                game.Players[id].HasPassed = false;
                PayIncome(game, game.Players[id], mm);
            }
            List<RoundScroll> supply = game.RoundScrolls.Where(s => s.CurrentOwner == Guid.Empty).ToList();
            supply.ForEach(s => s.BonusCoins++);
            if (supply.Count > 0)
            {
                mm.DisplayCoinBonusScrolls(supply.Select(s => s.Id).ToList());
            }
            IEnumerable<RENRATROActionBase> actions = game.PowerActions.Concat(game.RoundScrolls.SelectMany(s => s.Actions))
                .Concat(game.Players.Values.SelectMany(p => p.AdditionalActions.Concat(p.FactionActions)));
            foreach (RENRATROActionBase action in actions)
            {
                action.Exhausted = false;
            }
            game.CurrentPlayer = game.PlayerOrder[0];
            if (game.RoundDescription.ActionToComplete == null)
            {
                mm.InteractionPlayerTurn(game.CurrentPlayer, false, false);
            }
        }

        /// <summary>The income of the player's buildings (per count on the map), favour tiles and bonus scroll.</summary>
        private static void PayIncome(Game game, Player player, IRENRATROMessageManager mm)
        {
            int[] counts = player.Ressources;
            var actions = new List<EarnRessourceAction>
            {
                player.HouseIncomeActions[counts[(int)RessourceType.HouseCounter]],
                player.TradeHouseIncomeActions[counts[(int)RessourceType.TradeHouseCounter]],
                player.TempleIncomeActions[counts[(int)RessourceType.TempleCounter]],
                player.CastleIncomeActions[counts[(int)RessourceType.CastleCounter]],
                player.SanctuaryIncomeActions[counts[(int)RessourceType.SanctuaryCounter]]
            };
            actions.AddRange(player.AdditionalIncomeActions);
            if (player.CurrentRoundScrollIndex >= 0)
            {
                actions.AddRange(game.RoundScrolls[player.CurrentRoundScrollIndex].IncomeActions);
            }
            var income = new Dictionary<RessourceType, int>();
            foreach (KeyValuePair<RessourceType, int> pair in actions.SelectMany(a => a.RessourceDict))
            {
                income[pair.Key] = (income.TryGetValue(pair.Key, out int sum) ? sum : 0) + pair.Value;
            }
            // A Riverwalker's priests are offered as unlocks first (the first turn waits for the answers).
            EarnWithUnlocks(game, player, income, IncomeSource.Round, false, mm);
        }

        /// <summary>
        /// Gives the player the amounts and shows it: ManaBlack is power gained (bowl I to II, then II to III, the
        /// rest lost), priests stop at the priest limit (PriestsOwned), anything else is added.
        /// </summary>
        private static void Earn(Player player, Dictionary<RessourceType, int> amounts, IncomeSource source, IRENRATROMessageManager mm)
        {
            int[] r = player.Ressources;
            foreach (KeyValuePair<RessourceType, int> pair in amounts)
            {
                switch (pair.Key)
                {
                    case RessourceType.ManaBlack:
                        int fromFirst = Math.Min(pair.Value, r[(int)RessourceType.ManaBlack]);
                        int fromSecond = Math.Min(pair.Value - fromFirst, r[(int)RessourceType.ManaBlue] + fromFirst);
                        r[(int)RessourceType.ManaBlack] -= fromFirst;
                        r[(int)RessourceType.ManaBlue] += fromFirst - fromSecond;
                        r[(int)RessourceType.ManaRed] += fromSecond;
                        break;
                    case RessourceType.Priest:
                        r[(int)RessourceType.Priest] = Math.Min(r[(int)RessourceType.Priest] + pair.Value, r[(int)RessourceType.PriestsOwned]);
                        break;
                    default:
                        r[(int)pair.Key] += pair.Value;
                        break;
                }
            }
            mm.DisplayRessourceEarned(player.Id, amounts, source);
        }

        /// <summary>The player takes a bonus scroll from the supply: its coins and its special action (once per round).</summary>
        private static void TakeScroll(Game game, Player player, int scrollIndex, IRENRATROMessageManager mm)
        {
            RoundScroll scroll = game.RoundScrolls[scrollIndex];
            scroll.CurrentOwner = player.Id;
            player.CurrentRoundScrollIndex = scrollIndex;
            mm.DisplayScrollTaken(player.Id, scrollIndex);
            foreach (RENRATROActionBase action in scroll.Actions)
            {
                RENRATROActionBase copy = action.CopyAction();
                player.AdditionalActions.Add(copy);
                mm.DisplayAddPlayerAction(player.Id, copy);
            }
            if (scroll.BonusCoins > 0)
            {
                Earn(player, new Dictionary<RessourceType, int> { { RessourceType.Coin, scroll.BonusCoins } }, IncomeSource.RoundScroll, mm);
                scroll.BonusCoins = 0;
            }
        }
    }
}
