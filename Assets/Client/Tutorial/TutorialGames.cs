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
using garvoVo.Logic.RENRATRO.Model.Rounds;

/// <summary>
/// The games of the tutorials (MainGameScreenManager.AdvanceTutorial: 0 basics, 1 factions and initial dwellings,
/// 2 shipping, power and cults, 3 priests, exchanges and special actions, 4 settings): a local two-player game on the
/// base map, you against an AI opponent. Tutorial 1 starts at the faction choice; the others are set up by the
/// logic to your first turn of round 1: you the Witches (forest), the opponent the Dwarves (mountains), the dwellings
/// on the hexes the tutorial shows (the opponent's at 10/5 and 10/2; in tutorial 0, which turns 10/2 into plains, at
/// the next free mountain; yours at 5/5 and 10/4 as tutorial 1 places them). Tutorials 2-4 go on from a later turn:
/// yours at 8/2 (6/2, the hex to build on, lies a river away) and 0/3, each side has upgraded a dwelling to a trading
/// house (yours at 0/3, the temple step's), and your power is in bowl III (the power action step); from tutorial 3 on
/// you have shipping 1 and two priests more, 7/4 (the hex your spade turns into desert) is wasteland, and the opponent
/// is to move.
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
        Game game = GameLogicController.CreateNewGame(GameType.Local, Guid.NewGuid(), 30, players, CustomGameTimeoutMode.None,
            RankedGameTimeMode.NotRanked, false, SelectionMode.Free, map, false, false, tutorial);
        if (tutorial != 1)
        {
            SetUp(game, players[0].Id, players[1].Id, tutorial == 0 ? new[] { (5, 5), (10, 4) } : new[] { (8, 2), (0, 3) },
                tutorial == 0 ? new[] { (10, 5) } : new[] { (10, 5), (10, 2) });
        }
        if (tutorial >= 2)
        {
            var silent = new RENRATRODummyMessageManager();
            foreach (var (player, x, y) in new[] { (players[0].Id, 0, 3), (players[1].Id, 10, 5) })
            {
                GameLogicController.RequestUpgradeBuilding(game, player, BuildingType.TradeHouse, silent);
                GameLogicController.RequestCompleteChooseInteger(game, game.Map.FieldsAsList.First(f => f.XCoordinate == x && f.YCoordinate == y).Id, player, silent);
                GameLogicController.RequestEndTurn(game, player, silent);
            }
            int[] power = game.Players[players[0].Id].Ressources;
            power[(int)RessourceType.ManaRed] += power[(int)RessourceType.ManaBlue];
            power[(int)RessourceType.ManaBlue] = 0;
        }
        if (tutorial >= 3)
        {
            var silent = new RENRATRODummyMessageManager();
            game.Players[players[0].Id].Ressources[(int)RessourceType.Priest] += 2;
            GameLogicController.RequestUpgradeShip(game, players[0].Id, silent);
            GameLogicController.RequestEndTurn(game, players[0].Id, silent);
            game.Map.FieldsAsList.First(f => f.XCoordinate == 7 && f.YCoordinate == 4).Color = FieldColor.Wasteland;
        }
        return game;
    }

    /// <summary>Factions, initial dwellings and bonus scrolls through the logic (shown nothing), up to round 1.</summary>
    private static void SetUp(Game game, Guid you, Guid opponent, (int X, int Y)[] yourHexes, (int X, int Y)[] opponentHexes)
    {
        var silent = new RENRATRODummyMessageManager();
        GameLogicController.RequestCompleteChooseFaction(game, FactionType.Witches, you, silent);
        GameLogicController.RequestCompleteChooseFaction(game, FactionType.Dwarves, opponent, silent);
        var hexes = new Dictionary<Guid, (int X, int Y)[]> { { you, yourHexes }, { opponent, opponentHexes } };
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
                // You take the spade scroll (type 4, the special action of tutorial 3) when the supply has it.
                RoundScroll scroll = game.RoundScrolls.Where(s => s.CurrentOwner == Guid.Empty).OrderBy(s => (s.Type == 4) != (current == you)).First();
                GameLogicController.RequestCompleteChooseInteger(game, game.RoundScrolls.IndexOf(scroll), current, silent);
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
