using System;
using System.Linq;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.AI
{
    /// <summary>
    /// The client's AI player: for each decision the logic asks an AI seat, it answers through the message manager
    /// (the Display... of the answer, which applies it). For now each answer is the plainest legal choice: the first
    /// free faction, terrain, field, scroll or tile, declining optional offers, and passing on its turn.
    /// The client calls it on a worker thread; the message manager queues the answer for the frame loop.
    /// </summary>
    public class ItxmAI : IBaseAi
    {
        private static readonly RessourceType[] Cults = { RessourceType.Fire, RessourceType.Water, RessourceType.Earth, RessourceType.Air };

        /// <summary>The seat's level, an index into the client's AI difficulties (MenuPlayer.AILevel).</summary>
        public int Level { get; set; }

        public void ChooseFaction(Game game, Player player, IRENRATROMessageManager mm)
        {
            FactionType faction = Enumerable.Range((int)FactionType.Witches, FactionType.Riverwalkers - FactionType.Witches + 1).Select(i => (FactionType)i)
                .First(f => (game.FireAndIce || f < FactionType.IceMaidens) && game.Players.Values.All(p => p.Faction != f) && !game.ReservedColors.Contains(FactionCreator.HomeOf(f)));
            mm.DisplayCompleteChooseFaction(faction, player.Id);
        }

        public void ChooseNewHomeColor(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseColor(FreeBaseColor(game), player.Id);
        }

        public void ChooseNewPlacementSpecialAbility(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseColor(FreeBaseColor(game), player.Id);
        }

        public void ChooseVulcanColor(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseColor(FreeBaseColor(game), player.Id);
        }

        public void ChooseTerraformColor(Game game, Player player, IRENRATROMessageManager mm, int fieldId, int freeShovels, bool endOfRound)
        {
            mm.DisplayCompleteChooseColor(HomeColor(game, player), player.Id);
        }

        public void ChooseTerraformField(Game game, Player player, IRENRATROMessageManager mm, bool endOfRound)
        {
            mm.DisplayCompleteChooseInteger(player.OpenFieldsInRange.DefaultIfEmpty(-1).First(), player.Id);
        }

        public void ChoseBuildingToUpgrade(BuildingType fromBuilding, BuildingType toBuilding, Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(player.OwnedFields.Where(id => game.Map.FieldsAsList[id].Building == fromBuilding).DefaultIfEmpty(-1).First(), player.Id);
        }

        public void ChoseCityBonus(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(Enumerable.Range(0, 8).First(i => !player.ClaimedCityBonuses.Contains(i)), player.Id);
        }

        public void ChoseMiracle(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(Enumerable.Range(0, 12).Where(i => !player.ClaimedMiracles.Contains(i))
                .First(i => game.Players.Values.Count(p => p.ClaimedMiracles.Contains(i)) < (i < 4 ? 1 : 3)), player.Id);
        }

        public void EarnChosenCult(Game game, Player player, IRENRATROMessageManager mm, int amount)
        {
            mm.DisplayCompleteChooseRessource(Cults.OrderBy(c => player.Ressources[(int)c]).First(), player.Id);
        }

        public void PayChosenCult(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseRessource(Cults.OrderByDescending(c => player.Ressources[(int)c]).First(), player.Id);
        }

        public void ExchangeScroll(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(game.RoundScrolls.FindIndex(s => s.CurrentOwner == Guid.Empty), player.Id);
        }

        public void MermaidCityConnection(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(MapController.GetMermaidRiverConnectionFields(game, player, false).DefaultIfEmpty(-1).First(), player.Id);
        }

        public void Optional(string locaString, int locaValue, Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseBoolean(false, player.Id);
        }

        public void PlaceBridge(Game game, Player player, IRENRATROMessageManager mm)
        {
            MapField from = player.OwnedFields.Select(id => game.Map.FieldsAsList[id]).FirstOrDefault(f => f.Locked.Any(l => l.Value));
            mm.DisplayCompleteChooseInteger2(from == null ? -1 : from.Id, from == null ? -1 : from.Locked.First(l => l.Value).Key, player.Id);
        }

        public void PlaceHouseFreely(Game game, Player player, IRENRATROMessageManager mm)
        {
            FieldColor home = HomeColor(game, player);
            mm.DisplayCompleteChooseInteger(game.Map.FieldsAsList.Where(f => f.Color == home && f.Owner == Guid.Empty).Select(f => f.Id).DefaultIfEmpty(-1).First(), player.Id);
        }

        public void PlacePriestForCult(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayPlacePriest(player.Id);
            mm.DisplayCompleteChooseRessource(Cults.OrderBy(c => player.Ressources[(int)c]).First(), player.Id);
        }

        public void SpendPriestForCult(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplaySpendPriest(player.Id);
            mm.DisplayCompleteChooseRessource(Cults.OrderBy(c => player.Ressources[(int)c]).First(), player.Id);
        }

        public void PlayerTurn(Game game, Player player, IRENRATROMessageManager mm)
        {
            if (game.RoundDescription.WaitingForEndTurn)
            {
                mm.DisplayEndTurn(player.Id);
            }
            else
            {
                mm.DisplayPass(player.Id);
            }
        }

        public void RiverwalkerPlaceHouse(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(MapController.GetOpenFieldsInRiverwalkerRange(game, player, false).DefaultIfEmpty(-1).First(), player.Id);
        }

        public void Teleport(Game game, Player player, IRENRATROMessageManager mm)
        {
            mm.DisplayCompleteChooseInteger(player.FieldsInTeleportRange.DefaultIfEmpty(-1).First(), player.Id);
        }

        /// <summary>The first base terrain nobody has taken.</summary>
        private static FieldColor FreeBaseColor(Game game)
        {
            return Enumerable.Range((int)FieldColor.Fields, FieldColor.Desert - FieldColor.Fields + 1).Select(i => (FieldColor)i).First(c => !game.ReservedColors.Contains(c));
        }

        /// <summary>The terrain the player builds on (an ice, volcano or colourless faction's chosen one).</summary>
        private static FieldColor HomeColor(Game game, Player player)
        {
            return player.Homefield == FieldColor.Ice ? game.ColorToIce
                : player.Homefield == FieldColor.Volcano ? game.ColorToVolcano
                : player.Homefield == FieldColor.Colorless ? game.ColorToColorless : player.Homefield;
        }
    }
}
