using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.BaseLogic.Tools;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Map;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Model.Rounds;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// Creation and setup: factions in seat order (Ice factions and Shapeshifters pick their terrain, Riverwalkers
    /// their first unlocked terrain, right after), the volcano faction's terrain once all have chosen, the initial
    /// dwellings, the bonus scrolls in reverse order, then round 1. A player whose next setup decision follows at
    /// once decides on; otherwise the game waits for the player's end of turn.
    /// </summary>
    public partial class GameLogicController
    {
        // Income of each bonus scroll type (RoundScroll.Type 0..9 = BON5, BON8, BON3, BON4, BON1, BON6, BON7, BON2, BON9, BON10).
        private static readonly (RessourceType Type, int Amount)[][] ScrollIncomes =
        {
            new[] { (RessourceType.ManaBlack, 3), (RessourceType.Worker, 1) },
            new[] { (RessourceType.Priest, 1) },
            new[] { (RessourceType.Coin, 6) },
            new[] { (RessourceType.ManaBlack, 3) },
            new[] { (RessourceType.Coin, 2) },
            new[] { (RessourceType.Worker, 2) },
            new[] { (RessourceType.Worker, 1) },
            new[] { (RessourceType.Coin, 4) },
            new[] { (RessourceType.Coin, 2) },
            new[] { (RessourceType.ManaBlack, 3) }
        };

        /// <summary>
        /// A new game waiting for the first player's faction. From the seed: the six round scoring tiles (SCORE1 not in
        /// rounds 5 and 6), players + 3 bonus scrolls and, with Fire &amp; Ice (which adds SCORE9 and BON10), the extra
        /// final scoring. The players keep the given seat order.
        /// </summary>
        public static Game CreateNewGame(GameType gameType, Guid gameId, int turnTimeMinutes, List<PlayerIdNamePic> players, CustomGameTimeoutMode turnTimeOutMode,
            RankedGameTimeMode rankedGameTimeMode, bool fireAndIceExpansion, SelectionMode selectionMode, MapDescriptor mapDescriptor, bool keepPassOrder,
            bool useMapScores, int randomSeed)
        {
            if (selectionMode != SelectionMode.Free)
            {
                throw new ArgumentOutOfRangeException(nameof(selectionMode));
            }
            var random = new CoreClrRandom(randomSeed);
            var game = new Game
            {
                Id = gameId,
                Map = MapBuilder.Build(mapDescriptor),
                GamePhase = GamePhases.ChooseFaction,
                FireAndIce = fireAndIceExpansion,
                KeepPassOrder = keepPassOrder,
                FactionScores = useMapScores ? new Dictionary<FactionType, int>(mapDescriptor.FactionScores) : null,
                DictionaryToListRefactoringBugFixed = true
            };
            game.MetaGameInfos.GameType = gameType;
            game.MetaGameInfos.TimeForTurn = TimeSpan.FromMinutes(turnTimeMinutes);
            game.MetaGameInfos.RankedGameTimeMode = rankedGameTimeMode;
            foreach (PlayerIdNamePic pic in players)
            {
                Player player = PlayerController.CreatePlayer(pic.Name, pic.Id, false);
                player.ImageUrl = pic.ImageUrl;
                game.Players[pic.Id] = player;
                game.PlayerGuidsSorted.Add(pic.Id);
                game.PlayerOrder.Add(pic.Id);
            }
            game.CurrentPlayer = game.PlayerGuidsSorted[0];

            List<int> tiles = Enumerable.Range(0, fireAndIceExpansion ? 9 : 8).ToList();
            var rounds = new int[6];
            foreach (int round in new[] { 4, 5, 0, 1, 2, 3 })
            {
                List<int> allowed = tiles.Where(t => round < 4 || t != 0).ToList();
                rounds[round] = allowed[random.Next(allowed.Count)];
                tiles.Remove(rounds[round]);
            }
            game.RoundBonuses = rounds.ToList();

            List<int> types = Enumerable.Range(0, fireAndIceExpansion ? 10 : 9).ToList();
            var drawn = new List<int>();
            while (drawn.Count < players.Count + 3)
            {
                int index = random.Next(types.Count);
                drawn.Add(types[index]);
                types.RemoveAt(index);
            }
            drawn.Sort();
            game.RoundScrolls = drawn.Select((type, id) => CreateScroll(id, type)).ToList();

            game.FireIceScoring = fireAndIceExpansion ? random.Next(4) : -1;
            foreach (List<PriestSlot> slots in new[] { game.FirePriestSlots, game.WaterPriestSlots, game.EarthPriestSlots, game.AirPriestSlots })
            {
                slots.AddRange(new[] { 3, 2, 2, 2 }.Select(amount => new PriestSlot { Amount = amount }));
            }
            game.PowerActions = CreatePowerActions();
            game.ExchangeActions = CreateExchangeActions();
            return game;
        }

        /// <summary>
        /// The current player's faction in the ChooseFaction phase: not taken, no other faction of its home colour (nor
        /// of a terrain an ice faction chose), Fire &amp; Ice factions only with the expansion.
        /// </summary>
        public static void RequestCompleteChooseFaction(Game game, FactionType factionType, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = game.Players[game.CurrentPlayer];
            bool allowed = game.GamePhase == GamePhases.ChooseFaction && playerId == player.Id && player.Faction == FactionType.None
                && factionType >= FactionType.Witches && factionType <= FactionType.Riverwalkers
                && (game.FireAndIce || factionType < FactionType.IceMaidens)
                && !game.ReservedColors.Contains(FactionCreator.HomeOf(factionType));
            if (!allowed)
            {
                AskCurrentDecision(game, mm);
                return;
            }
            FactionCreator.Create(player, factionType, game.NetworkGameInfos == null || game.NetworkGameInfos.Version > 39);
            if (game.FactionScores != null && game.FactionScores.TryGetValue(factionType, out int score))
            {
                player.Score = score;
            }
            game.ReservedColors.Add(player.Homefield);
            mm.DisplayPlayerChoseFaction(playerId, factionType);
            mm.DisplayFactionSelected(playerId, factionType);
            ContinueFactionChoice(game, mm);
        }

        private static RoundScroll CreateScroll(int id, int type)
        {
            var scroll = new RoundScroll { Id = id, Type = type, BoatBonus = type == 3 ? 1 : 0 };
            scroll.IncomeActions.Add(new EarnRessourceAction { RessourceDict = ScrollIncomes[type].ToDictionary(p => p.Type, p => p.Amount) });
            if (type == 4)
            {
                scroll.Actions.Add(new TerraformAction { FreeAmount = 1, Marker = MarkerType.ScrollAction });
            }
            if (type == 7)
            {
                scroll.Actions.Add(new EarnChosenCultAction { Amount = 1, Marker = MarkerType.ScrollAction });
            }
            return scroll;
        }

        /// <summary>The current player chooses a faction, or the terrain of the chosen one.</summary>
        private static void AskFactionDecision(Game game, IRENRATROMessageManager mm)
        {
            Player player = game.Players[game.CurrentPlayer];
            if (player.Faction == FactionType.None)
            {
                mm.InteractionChooseFaction(player.Id);
            }
            else if (player.Faction == FactionType.Riverwalkers)
            {
                mm.InteractionChooseNewPlacementSpecialAbility(player.Id);
            }
            else if (StartMiracleOpen(game, player))
            {
                mm.InteractionChoseMiracle(player.Id);
            }
            else
            {
                mm.InteractionChooseNewHomeColor(player.Id);
            }
        }

        /// <summary>
        /// After a faction or terrain choice: the current player's terrain (Ice Maidens: then their favour tile) if still
        /// open, else the next player without a faction, else the volcano faction's terrain, else the initial dwellings.
        /// </summary>
        private static void ContinueFactionChoice(Game game, IRENRATROMessageManager mm)
        {
            if (!TerrainOpen(game, game.Players[game.CurrentPlayer]) && !StartMiracleOpen(game, game.Players[game.CurrentPlayer]))
            {
                Guid next = game.PlayerGuidsSorted.FirstOrDefault(id => game.Players[id].Faction == FactionType.None);
                Guid volcano = game.PlayerGuidsSorted.FirstOrDefault(id => game.Players[id].Homefield == FieldColor.Volcano);
                if (next != Guid.Empty)
                {
                    game.CurrentPlayer = next;
                }
                else if (volcano != Guid.Empty)
                {
                    game.GamePhase = GamePhases.ChooseVulcanColor;
                    game.CurrentPlayer = volcano;
                }
                else
                {
                    ContinueSetup(game, mm);
                    return;
                }
            }
            AskCurrentDecision(game, mm);
        }

        /// <summary>An ice or colourless faction whose base terrain is still to be chosen.</summary>
        private static bool TerrainOpen(Game game, Player player)
        {
            return player.Homefield == FieldColor.Ice ? game.ColorToIce == FieldColor.None
                : player.Homefield == FieldColor.Colorless && game.ColorToColorless == FieldColor.None;
        }

        /// <summary>An ice faction's or the Shapeshifters' terrain, the Riverwalkers' first one: a base terrain nobody has.</summary>
        private static bool TryChooseFactionColor(Game game, FieldColor color, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = game.Players[game.CurrentPlayer];
            if (playerId != player.Id || !TerrainOpen(game, player) || !IsFreeBaseColor(game, color))
            {
                return false;
            }
            game.ReservedColors.Add(color);
            if (player.Homefield == FieldColor.Ice)
            {
                game.ColorToIce = color;
                mm.DisplayHomeColorChanged(playerId, color);
            }
            else
            {
                game.ColorToColorless = game.FirstColorToColorless = color;
                if (player.Faction == FactionType.Riverwalkers)
                {
                    player.SpecialAbilities.Add((SpecialAbility)(int)color);
                    mm.DisplayNewBuildSpecialAbility(playerId, color);
                }
                else
                {
                    mm.DisplayHomeColorChanged(playerId, color);
                }
            }
            ContinueFactionChoice(game, mm);
            return true;
        }

        private static bool TryChooseVulcanColor(Game game, FieldColor color, Guid playerId, IRENRATROMessageManager mm)
        {
            if (playerId != game.CurrentPlayer || !IsFreeBaseColor(game, color))
            {
                return false;
            }
            game.ReservedColors.Add(color);
            game.ColorToVolcano = color;
            mm.DisplayVulcanColorChosen(color);
            ContinueSetup(game, mm);
            return true;
        }

        private static bool IsFreeBaseColor(Game game, FieldColor color)
        {
            return color >= FieldColor.Fields && color <= FieldColor.Desert && !game.ReservedColors.Contains(color);
        }

        /// <summary>
        /// A free field of the player's (chosen) terrain; Riverwalkers: of an unlocked terrain, next to a river. Ice and
        /// volcano factions turn it into their terrain. No cost, no power for the neighbours.
        /// </summary>
        private static bool TryPlaceInitialDwelling(Game game, int fieldId, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = game.Players[game.CurrentPlayer];
            MapField field = fieldId >= 0 && fieldId < game.Map.FieldsAsList.Count ? game.Map.FieldsAsList[fieldId] : null;
            FieldColor home = player.Homefield == FieldColor.Ice ? game.ColorToIce
                : player.Homefield == FieldColor.Volcano ? game.ColorToVolcano
                : player.Homefield == FieldColor.Colorless ? game.ColorToColorless : player.Homefield;
            bool allowed = field != null && field.Building == BuildingType.NotAsigned && (player.Faction == FactionType.Riverwalkers
                ? MapController.GetOpenFieldsInRiverwalkerRange(game, player, true).Contains(fieldId)
                : field.Color == home);
            if (playerId != player.Id || game.RoundDescription.WaitingForEndTurn || !allowed)
            {
                return false;
            }
            if (player.Homefield == FieldColor.Ice || player.Homefield == FieldColor.Volcano)
            {
                field.Color = player.Homefield;
                mm.DisplayTerraformField(fieldId, field.Color);
            }
            field.Owner = playerId;
            field.Building = BuildingType.House;
            player.OwnedFields.Add(fieldId);
            player.Ressources[(int)RessourceType.HouseCounter]++;
            mm.DisplayPlaceBuilding(playerId, fieldId, BuildingType.House);
            FinishSetupStep(game, playerId, mm);
            return true;
        }

        private static bool TryTakeInitialScroll(Game game, int scrollIndex, Guid playerId, IRENRATROMessageManager mm)
        {
            Player player = game.Players[game.CurrentPlayer];
            if (playerId != player.Id || game.RoundDescription.WaitingForEndTurn || player.CurrentRoundScrollIndex >= 0
                || scrollIndex < 0 || scrollIndex >= game.RoundScrolls.Count || game.RoundScrolls[scrollIndex].CurrentOwner != Guid.Empty)
            {
                return false;
            }
            TakeScroll(game, player, scrollIndex, mm);
            FinishSetupStep(game, playerId, mm);
            return true;
        }

        /// <summary>The player decides on if the next setup step is theirs; otherwise the game waits for their end of turn.</summary>
        private static void FinishSetupStep(Game game, Guid playerId, IRENRATROMessageManager mm)
        {
            if (NextSetupStep(game).Player == playerId)
            {
                ContinueSetup(game, mm);
                return;
            }
            game.RoundDescription.WaitingForEndTurn = true;
            mm.DisplayActionEnded(playerId);
        }

        private static void ContinueSetup(Game game, IRENRATROMessageManager mm)
        {
            (GamePhases phase, Guid player) = NextSetupStep(game);
            if (phase == GamePhases.PlayGame)
            {
                StartRound(game, mm);
                return;
            }
            game.GamePhase = phase;
            game.CurrentPlayer = player;
            AskCurrentDecision(game, mm);
        }

        /// <summary>
        /// Initial dwellings: every faction but the Chaos Magicians in seat order, then in reverse order, then the
        /// Nomads' third, then the Chaos Magicians' only one. Then the bonus scrolls, last seat first; then round 1.
        /// </summary>
        private static (GamePhases Phase, Guid Player) NextSetupStep(Game game)
        {
            List<Guid> seats = game.PlayerGuidsSorted;
            List<Guid> order = seats.Where(id => game.Players[id].Faction != FactionType.ChaosMagicians).ToList();
            order.AddRange(order.AsEnumerable().Reverse().ToList());
            order.AddRange(seats.Where(id => game.Players[id].Faction == FactionType.Nomads));
            order.AddRange(seats.Where(id => game.Players[id].Faction == FactionType.ChaosMagicians));
            int placed = game.Players.Values.Sum(p => p.Ressources[(int)RessourceType.HouseCounter]);
            if (placed < order.Count)
            {
                return (GamePhases.PlaceHouseFreely, order[placed]);
            }
            Guid chooser = seats.LastOrDefault(id => game.Players[id].CurrentRoundScrollIndex < 0);
            return chooser != Guid.Empty ? (GamePhases.ExchangeScroll, chooser) : (GamePhases.PlayGame, game.PlayerOrder[0]);
        }
    }
}
