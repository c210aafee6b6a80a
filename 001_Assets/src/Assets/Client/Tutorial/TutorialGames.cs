using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets._GarvoVoLibs.Net;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;

/// <summary>
/// The games of the tutorials (MainGameScreenManager.AdvanceTutorial: 0 basics, 1 factions and initial dwellings,
/// 2 shipping, power and cults, 3 priests, exchanges and special actions, 4 settings): a local two-player game on the
/// base map, you against a scripted opponent. Tutorial 1 starts at the faction choice; the others are set up by the
/// logic to your first turn of round 1: you the Witches (forest), the opponent the Dwarves (mountains), the dwellings
/// on the hexes the tutorial shows (yours at 5/5 and 10/4, the opponent's at 10/5 and 10/2; in tutorial 0, which turns
/// 10/2 into plains, at the next free mountain).
/// </summary>
public static class TutorialGames
{
    public static Game Create(int tutorial, Assembly maps)
    {
        var players = new List<PlayerIdNamePic>
        {
            new PlayerIdNamePic { Id = Guid.NewGuid(), Name = "Player", ImageUrl = "" },
            new PlayerIdNamePic { Id = Guid.NewGuid(), Name = "Opponent", ImageUrl = "AI_2" }
        };
        MapDescriptor map = MapReader.ReadMap(maps, JsonHelper.Deserialize<Dictionary<FactionType, int>>, "Map1");
        Game game = GameLogicController.CreateNewGame(GameType.LocalGame, Guid.NewGuid(), 30, players, CustomGameTimeoutMode.None,
            RankedGameTimeMode.NotRanked, false, SelectionMode.Free, map, false, false, tutorial);
        if (tutorial != 1)
        {
            SetUp(game, players[0].Id, players[1].Id, tutorial == 0 ? new[] { (10, 5) } : new[] { (10, 5), (10, 2) });
        }
        return game;
    }

    /// <summary>Factions, initial dwellings and bonus scrolls through the logic (shown nothing), up to round 1.</summary>
    private static void SetUp(Game game, Guid you, Guid opponent, (int X, int Y)[] opponentHexes)
    {
        var silent = new RENRATRODummyMessageManager();
        GameLogicController.RequestCompleteChooseFaction(game, FactionType.Witches, you, silent);
        GameLogicController.RequestCompleteChooseFaction(game, FactionType.Dwarves, opponent, silent);
        var hexes = new Dictionary<Guid, (int X, int Y)[]> { { you, new[] { (5, 5), (10, 4) } }, { opponent, opponentHexes } };
        for (int step = 0; step < 20 && game.GamePhase != GamePhases.PlayGame; step++)
        {
            Guid current = game.CurrentPlayer;
            if (game.RoundDescription.WaitingForEndTurn)
            {
                GameLogicController.RequestEndTurn(game, current, silent);
            }
            else if (game.GamePhase == GamePhases.PlaceHouseFreely)
            {
                GameLogicController.RequestCompleteChooseInteger(game, DwellingHex(game, game.Players[current], hexes[current]), current, silent);
            }
            else if (game.GamePhase == GamePhases.ExchangeScroll)
            {
                GameLogicController.RequestCompleteChooseInteger(game, game.RoundScrolls.FindIndex(s => s.CurrentOwner == Guid.Empty), current, silent);
            }
        }
    }

    /// <summary>The first free given hex of the player's terrain, else the first free hex of it.</summary>
    private static int DwellingHex(Game game, Player player, (int X, int Y)[] wanted)
    {
        List<MapField> free = game.Map.FieldsAsList.Where(f => f.Color == player.Homefield && f.Owner == Guid.Empty).ToList();
        MapField field = wanted.Select(h => free.FirstOrDefault(f => f.XCoordinate == h.X && f.YCoordinate == h.Y)).FirstOrDefault(f => f != null);
        return (field ?? free.First()).Id;
    }
}
