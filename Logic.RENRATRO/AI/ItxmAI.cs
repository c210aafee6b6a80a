using System;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using Decision = garvoVo.Logic.RENRATRO.AI.RENRATROAlphaAIMessageManager.Decision;
using GameState = garvoVo.Logic.RENRATRO.AI.RENRATROAlphaAI.GameState;

namespace garvoVo.Logic.RENRATRO.AI
{
    /// <summary>
    /// The client's AI player: for each decision the logic asks an AI seat, the search (RENRATROAlphaAI, at the seat's
    /// level) chooses the answer on a copy of the game, and it is sent through the message manager (the Display... of the
    /// answer, which applies it) as a person's click is. The client calls it on a worker thread; the message manager
    /// queues the answer for the frame loop. An AI without an option says so in Log.
    /// </summary>
    public class ItxmAI : IBaseAi
    {
        // Iterations of the search per level (MenuPlayer.AILevel, an index into ParameterHolder.AIDifficulties).
        private static readonly int[] Iterations = { 300, 1000, 2500 };

        private readonly RENRATROAlphaAI search = new RENRATROAlphaAI(Environment.TickCount);

        /// <summary>The seat's level, an index into the client's AI difficulties (MenuPlayer.AILevel).</summary>
        public int Level { get; set; }

        /// <summary>Where the AI writes that it found no option (the client's log).</summary>
        public Action<string> Log { get; set; } = Console.WriteLine;

        public void ChooseFaction(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChooseFaction);
        }

        public void ChooseNewHomeColor(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChooseNewHomeColor);
        }

        public void ChooseNewPlacementSpecialAbility(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChooseNewPlacementSpecialAbility);
        }

        public void ChooseVulcanColor(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChooseVulcanColor);
        }

        public void ChooseTerraformColor(Game game, Player player, IRENRATROMessageManager mm, int fieldId, int freeShovels, bool endOfRound)
        {
            Answer(game, player, mm, GameState.ChooseTerraformColor, new Decision { Value = fieldId, EndOfRound = endOfRound });
        }

        public void ChooseTerraformField(Game game, Player player, IRENRATROMessageManager mm, bool endOfRound)
        {
            Answer(game, player, mm, GameState.ChooseTerraformField, new Decision { EndOfRound = endOfRound });
        }

        public void ChoseBuildingToUpgrade(BuildingType fromBuilding, BuildingType toBuilding, Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChoseBuildingToUpgrade, new Decision { From = fromBuilding, To = toBuilding });
        }

        public void ChoseCityBonus(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChoseCityBonus);
        }

        public void ChoseMiracle(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ChoseMiracle);
        }

        public void EarnChosenCult(Game game, Player player, IRENRATROMessageManager mm, int amount)
        {
            Answer(game, player, mm, GameState.EarnChosenCult, new Decision { Value = amount });
        }

        public void PayChosenCult(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.PayChosenCult);
        }

        public void ExchangeScroll(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.ExchangeScroll);
        }

        public void MermaidCityConnection(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.MermaidCityConnection);
        }

        public void Optional(string locaString, int locaValue, Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.Optional, new Decision { Value = locaValue, LocaString = locaString });
        }

        public void PlaceBridge(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.PlaceBridge);
        }

        public void PlaceHouseFreely(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.PlaceHouseFreely);
        }

        public void PlacePriestForCult(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.PlacePriestForCult);
        }

        public void SpendPriestForCult(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.SpendPriestForCult);
        }

        /// <summary>The turn's action, or once it is done (RoundDescription.WaitingForEndTurn) the end of the turn.</summary>
        public void PlayerTurn(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.PlayerTurn, new Decision { Value = game.RoundDescription.WaitingForEndTurn ? 1 : -1 });
        }

        public void RiverwalkerPlaceHouse(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.RiverwalkerPlaceHouse);
        }

        public void Teleport(Game game, Player player, IRENRATROMessageManager mm)
        {
            Answer(game, player, mm, GameState.Teleport);
        }

        /// <summary>Searches the decision (its arguments in decision) on a copy of the game and sends the answer.</summary>
        private void Answer(Game game, Player player, IRENRATROMessageManager mm, GameState state, Decision decision = null)
        {
            decision ??= new Decision();
            decision.State = state;
            decision.PlayerId = player.Id;
            RENRATROAlphaAI.Option option;
            try
            {
                option = search.Decide(game, decision, Iterations[Math.Min(Level, Iterations.Length - 1)]);
            }
            catch (Exception e)
            {
                // A search that fails answers with the first option, which the logic takes or asks again.
                Log(player.Name + " (AI): the search failed for " + state + ": " + e);
                option = search.Decide(game, decision, 0);
            }
            if (option == null)
            {
                Log(player.Name + " (AI) finds no option for " + state + ".");
                return;
            }
            option.Send(player.Id, mm);
        }
    }
}
