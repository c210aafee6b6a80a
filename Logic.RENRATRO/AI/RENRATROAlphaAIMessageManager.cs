using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Rounds;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.AI
{
    /// <summary>
    /// The search AI's message manager: shows nothing (RENRATRODummyMessageManager), records the next decision the logic
    /// asks (Asked: its GameState, the seat and the arguments as ItxmAI's parameters carry them) and applies an answer to
    /// its own game (Game) through GameLogicController.Request..., as the client's Display...Command of that answer does.
    /// </summary>
    public class RENRATROAlphaAIMessageManager : RENRATRODummyMessageManager, IRENRATROMessageManager
    {
        /// <summary>A decision asked: GameState, seat, and the interaction's arguments.</summary>
        public class Decision
        {
            public RENRATROAlphaAI.GameState State;
            public Guid PlayerId;
            public int Value = -1;
            public bool EndOfRound;
            public BuildingType From;
            public BuildingType To;
            public string LocaString;

            public bool Same(Decision other)
            {
                return other != null && State == other.State && PlayerId == other.PlayerId && Value == other.Value && EndOfRound == other.EndOfRound
                    && From == other.From && To == other.To && LocaString == other.LocaString;
            }
        }

        public Game Game;
        public Decision Asked;
        public bool Finished;

        public RENRATROAlphaAIMessageManager(Game game)
        {
            Game = game;
        }

        private void Ask(RENRATROAlphaAI.GameState state, Guid playerId, int value = -1, bool endOfRound = false, BuildingType from = BuildingType.House,
            BuildingType to = BuildingType.House, string loca = null)
        {
            Asked = new Decision { State = state, PlayerId = playerId, Value = value, EndOfRound = endOfRound, From = from, To = to, LocaString = loca };
        }

        /// <summary>Applies the answer; false when the logic refused it (a refused answer leaves the game unchanged).</summary>
        public bool Apply(RENRATROAlphaAI.Option option)
        {
            Decision before = Asked;
            long print = Fingerprint(Game);
            Asked = null;
            option.Send(before.PlayerId, this);
            if (Finished || Fingerprint(Game) != print)
            {
                return true;
            }
            Asked = before;
            return false;
        }

        /// <summary>
        /// What an accepted answer changes: the phase, round, turn and pending action (its field), the terrains chosen,
        /// the scrolls, the map's terrains and buildings, and each player's resources, VP, buildings, tiles and choices.
        /// </summary>
        private static long Fingerprint(Game game)
        {
            RoundDescription round = game.RoundDescription;
            var terraform = round.ActionToComplete as TerraformAction;
            long print = (long)game.GamePhase * 7919 + game.RoundIndex * 31 + game.CurrentPlayer.GetHashCode() + (round.ActionToComplete?.GetHashCode() ?? 0)
                + (round.WaitingForEndTurn ? 17 : 0) + (round.DoubleAction ? 19 : 0) + (terraform == null ? 0 : terraform.TargetField * 3 + (terraform.Teleport ? 1 : 0))
                + (int)game.ColorToIce * 5 + (int)game.ColorToVolcano * 7 + (int)game.ColorToColorless * 11 + game.ReservedColors.Count * 13;
            foreach (MapField field in game.Map.FieldsAsList)
            {
                print = print * 3 + (int)field.Color + (int)field.Building * 16;
            }
            foreach (var scroll in game.RoundScrolls)
            {
                print = print * 5 + scroll.CurrentOwner.GetHashCode();
            }
            foreach (Player p in game.Players.Values)
            {
                print = print * 131 + (long)p.Score * 7 + p.OwnedFields.Count * 3 + (p.HasPassed ? 1 : 0) + (int)p.Faction * 5 + (int)p.Homefield * 11
                    + p.SpecialAbilities.Count * 13 + p.ClaimedMiracles.Count * 17 + p.ClaimedCityBonuses.Count * 19 + p.CurrentRoundScrollIndex * 23;
                for (int i = 0; i < p.Ressources.Length; i++)
                {
                    print = print * 17 + p.Ressources[i];
                }
            }
            return print;
        }

        public new void DisplayActionEnded(Guid playerId) => Ask(RENRATROAlphaAI.GameState.PlayerTurn, playerId, 1);
        public new void DisplayVictory(List<Guid> scoreorder) => Finished = true;
        public new void InteractionChooseFaction(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ChooseFaction, playerId);
        public new void InteractionChooseNewHomeColor(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ChooseNewHomeColor, playerId);
        public new void InteractionChooseNewPlacementSpecialAbility(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ChooseNewPlacementSpecialAbility, playerId);
        public new void InteractionChooseTerraformColor(Guid playerId, int fieldid, int freeshovels, bool endOfRound) => Ask(RENRATROAlphaAI.GameState.ChooseTerraformColor, playerId, fieldid, endOfRound);
        public new void InteractionChooseTerraformField(Guid playerId, bool endOfRound) => Ask(RENRATROAlphaAI.GameState.ChooseTerraformField, playerId, -1, endOfRound);
        public new void InteractionChooseVulcanColor(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ChooseVulcanColor, playerId);
        public new void InteractionChoseBuildingToUpgrade(Guid playerId, BuildingType fromBuilding, BuildingType toBuilding) => Ask(RENRATROAlphaAI.GameState.ChoseBuildingToUpgrade, playerId, -1, false, fromBuilding, toBuilding);
        public new void InteractionChoseCityBonus(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ChoseCityBonus, playerId);
        public new void InteractionChoseMiracle(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ChoseMiracle, playerId);
        public new void InteractionEarnChosenCult(Guid playerId, int amount) => Ask(RENRATROAlphaAI.GameState.EarnChosenCult, playerId, amount);
        public new void InteractionExchangeScroll(Guid playerId) => Ask(RENRATROAlphaAI.GameState.ExchangeScroll, playerId);
        public new void InteractionMermaidCityConnectionAction(Guid activeplayerId) => Ask(RENRATROAlphaAI.GameState.MermaidCityConnection, activeplayerId);
        public new void InteractionOptional(Guid playerId, string locaString, int locaValue) => Ask(RENRATROAlphaAI.GameState.Optional, playerId, locaValue, false, BuildingType.House, BuildingType.House, locaString);
        public new void InteractionPayChosenCult(Guid playerId) => Ask(RENRATROAlphaAI.GameState.PayChosenCult, playerId);
        public new void InteractionPlaceBridge(Guid playerId) => Ask(RENRATROAlphaAI.GameState.PlaceBridge, playerId);
        public new void InteractionPlaceHouseFreely(Guid playerId) => Ask(RENRATROAlphaAI.GameState.PlaceHouseFreely, playerId);
        public new void InteractionPlacePriestForCult(Guid playerId) => Ask(RENRATROAlphaAI.GameState.PlacePriestForCult, playerId);
        public new void InteractionPlayerTurn(Guid playerId, bool noanimation, bool nosaving) => Ask(RENRATROAlphaAI.GameState.PlayerTurn, playerId);
        public new void InteractionRiverwalkerPlaceHouse(Guid playerId) => Ask(RENRATROAlphaAI.GameState.RiverwalkerPlaceHouse, playerId);
        public new void InteractionSpendPriestForCult(Guid playerId) => Ask(RENRATROAlphaAI.GameState.SpendPriestForCult, playerId);
        public new void InteractionTeleport(Guid playerId) => Ask(RENRATROAlphaAI.GameState.Teleport, playerId);

        // The answers, applied as the client's Display...Commands apply them.
        public new void DisplayCompleteChooseBoolean(bool boolean, Guid playerId) => GameLogicController.RequestCompleteChooseBoolean(Game, boolean, playerId, this);
        public new void DisplayCompleteChooseColor(FieldColor fieldColor, Guid playerId) => GameLogicController.RequestCompleteChooseColor(Game, fieldColor, playerId, this);
        public new void DisplayCompleteChooseFaction(FactionType factionType, Guid playerId) => GameLogicController.RequestCompleteChooseFaction(Game, factionType, playerId, this);
        public new void DisplayCompleteChooseInteger(int id, Guid playerId) => GameLogicController.RequestCompleteChooseInteger(Game, id, playerId, this);
        public new void DisplayCompleteChooseInteger2(int chosenInteger1, int chosenInteger2, Guid playerId) => GameLogicController.RequestCompleteChooseInteger2(Game, chosenInteger1, chosenInteger2, playerId, this);
        public new void DisplayCompleteChooseRessource(RessourceType chosenRessource, Guid playerId) => GameLogicController.RequestCompleteChooseRessource(Game, chosenRessource, playerId, this);
        public new void DisplayEndTurn(Guid playerId) => GameLogicController.RequestEndTurn(Game, playerId, this);
        public new void DisplayExchangeAction(Guid playerId, int actionIndex) => GameLogicController.RequestExchangeAction(Game, playerId, actionIndex, this);
        public new void DisplayPass(Guid playerId) => GameLogicController.RequestPass(Game, playerId, this);
        public new void DisplayPlacePriest(Guid playerId) => GameLogicController.RequestPlacePriest(Game, playerId, this);
        public new void DisplayPowerAction(Guid playerId, int actionIndex) => GameLogicController.RequestPowerAction(Game, playerId, actionIndex, this);
        public new void DisplaySpecialAction(Guid playerId, int actionIndex) => GameLogicController.RequestSpecialAction(Game, playerId, actionIndex, this);
        public new void DisplaySpendPriest(Guid playerId) => GameLogicController.RequestSpendPriest(Game, playerId, this);
        public new void DisplayTerraform(Guid playerId) => GameLogicController.RequestTerraform(Game, playerId, this);
        public new void DisplayUpgradeBuilding(Guid playerId, BuildingType buildingType) => GameLogicController.RequestUpgradeBuilding(Game, playerId, buildingType, this);
        public new void DisplayUpgradeShip(Guid playerId) => GameLogicController.RequestUpgradeShip(Game, playerId, this);
        public new void DisplayUpgradeShovel(Guid playerId) => GameLogicController.RequestUpgradeShovel(Game, playerId, this);
    }
}
