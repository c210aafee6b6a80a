/*
 * Creates a new RENRATRO game from the constructor arguments and its additional game data.
 * CreateGameData builds the initial game state. InitAIs later sets up AI players for a game that
 * is already registered in the game holder under the given id.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using Game = garvoVo.Logic.RENRATRO.Model.Game;
using Player = garvoVo.Logic.RENRATRO.Model.Player;
using Statistics = garvoVo.Logic.RENRATRO.Model.Statistics;
using Promises;
using Assets.Scripts.Commands;

public class DisplayStartGameCommand : DisplayStartGameCommandBase<Game, Player, Statistics>
{
    #region Constructor

    public DisplayStartGameCommand(bool local, GameType gameType, Guid[] aiplayers, List<PlayerIdNamePic> playerIdNamePics, Guid[] localplayers, Guid gameid, int turntimeminutes, IAdditionalGameData additionalGameData)
        : base(local, gameType, aiplayers, playerIdNamePics, localplayers, gameid, turntimeminutes, additionalGameData)
    {
    }

    #endregion

    #region Private Methods

    protected override GameData<Game, Player, Statistics> CreateGameData()
    {
        // Throws if the additional data is of another type; unlike the replay, the map descriptor
        // is used as given rather than read here.
        RENRATROAdditionalGameData additionalGameData = (RENRATROAdditionalGameData) this.additionalGameData;
        // Timeout mode is always PvE_CustomTime here, while the ranked time mode comes from the
        // additional data.
        Game gameState = GameLogicController.CreateNewGame(gameType,
            gameId,
            turntimeminutes,
            PlayerIdNamePics,
            turnTimeOutMode: CustomGameTimeoutMode.PvE_CustomTime,
            rankedGameTimeMode: additionalGameData.RankedGameTimeMode,
            fireAndIceExpansion: additionalGameData.FireAndIceExpansion,
            selectionMode: additionalGameData.SelectionMode,
            mapDescriptor: additionalGameData.MapDescriptor,
            keepPassOrder: additionalGameData.KeepPassOrder,
            useMapScores: additionalGameData.UseMapScores,
            randomSeed: additionalGameData.RandomSeed);

        // The AI and local player lists start empty in this object; the constructor's player
        // arrays are not put into them here.
        return new GameData<Game, Player, Statistics>
        {
            Data = gameState,
            IsLocal = local,
            AiPlayers = new List<Guid>(),
            LocalPlayers = new List<Guid>()
        };
    }

    protected override void InitAIs(Guid gameID)
    {
        // The game must already be registered under gameID, otherwise the dictionary lookup
        // throws.
        GameData<Game, Player, Statistics> data = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.Games[gameID];
        // With AlwaysAI set, the holder's InitAIs gets the whole game; otherwise one AI is set up
        // for each id in AiPlayers, found by its index in PlayerGuidsSorted.
        if (zfMonoBehaviourSingleton<AIHolderBase<IAIObject<ItxmAI, Game>, ItxmAI, Game>>._.AlwaysAI)
            zfMonoBehaviourSingleton<AIHolderBase<IAIObject<ItxmAI, Game>, ItxmAI, Game>>._.InitAIs(data.Data, true);
        else
            foreach (Guid guid in data.AiPlayers)
                zfMonoBehaviourSingleton<AIHolderBase<IAIObject<ItxmAI, Game>, ItxmAI, Game>>._.InitAI(data.Data.PlayerGuidsSorted.IndexOf(guid), data.Data, true);
    }

    #endregion
}
