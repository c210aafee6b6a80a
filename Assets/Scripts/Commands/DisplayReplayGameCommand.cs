/*
 * Rebuilds a finished game for replay. CreateGameData turns the stored replay data into a new
 * local Replay-type game with the recorded player order and map, starts it through a dummy message
 * manager, and adds an AI take-over notice for every player to the last recorded turn step.
 * AdditionalStartGameAnimations refreshes the HUD alongside the start animation.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Commands;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using Promises;
using Game = garvoVo.Logic.RENRATRO.Model.Game;
using InitialPlayerConfig = garvoVo.Logic.RENRATRO.Model.InitialPlayerConfig;
using Player = garvoVo.Logic.RENRATRO.Model.Player;
using Statistics = garvoVo.Logic.RENRATRO.Model.Statistics;
using Assets._GarvoVoLibs.Net;

public class DisplayReplayGameCommand : DisplayReplayGameCommandBase<Game, Player, Statistics>
{
    #region Constructor

    public DisplayReplayGameCommand(GameReplayData data) : base(data)
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// For example in the PlaceTroop / Distribute Troop animation case, there are HUD labels, which should be adjusted to the new situation,
    /// beside the triggering of the animation. So in the additional animations, these kinds of things, but no animation.
    /// </summary>
    protected override Promise AdditionalStartGameAnimations()
    {
        // Returns the promise from the HUD refresh, so anything chained on it runs only after the
        // labels are updated.
        return zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.UpdateHUDInfos();
    }

    protected override GameData<Game, Player, Statistics> CreateGameData()
    {
        var playerIdNamePics = new List<PlayerIdNamePic>();
        // The new game's players follow PlayerOrder, and every id must be a key of PlayerDict or
        // the lookup throws.
        foreach(Guid id in data.PlayerOrder)
        {
            playerIdNamePics.Add(
                new PlayerIdNamePic()
                {
                    Id = id,
                    ImageUrl = data.PlayerDict[id].ProfilePic,
                    Name = data.PlayerDict[id].Name
                });
        }

        // The cast throws if the replay holds another kind of additional data; the map is read
        // again from the stored map name and written back into the replay's own data object.
        RENRATROAdditionalGameData additionalGameData = (RENRATROAdditionalGameData) data.AdditionalGameData;
        additionalGameData.MapDescriptor = MapReader.ReadMap(zfMonoBehaviourSingleton<MessageManager>._.GameAssembly, JsonHelper.Deserialize<Dictionary<FactionType, int>>, additionalGameData.MapName);

        // Turn time is fixed at 30, with no timeout mode, no ranking and empty AI and local player
        // lists.
        var gameData = new GameData<Game, Player, Statistics>
        {
            Data = GameLogicController.CreateNewGame(GameType.Replay, data.GameId, 30, playerIdNamePics, CustomGameTimeoutMode.None, RankedGameTimeMode.NotRanked, additionalGameData.FireAndIceExpansion, additionalGameData.SelectionMode, additionalGameData.MapDescriptor, additionalGameData.KeepPassOrder, additionalGameData.UseMapScores, additionalGameData.RandomSeed),
            IsLocal = true,
            AiPlayers = new List<Guid>(),
            LocalPlayers = new List<Guid>()
        };
        gameData.Data.NetworkGameInfos = new NetworkGameInfos() {Version = data.Version};
        new GameLogicController().StartGame(gameData.Data, new RENRATRODummyMessageManager());

        foreach(Guid id in data.PlayerOrder)
        {
            // Needs at least one turn step; each call adds one take-over message per player to the
            // stored data, so a second call adds them again.
            data.TurnSteps[data.TurnSteps.Count - 1].Actions.Add(
                new NotifyAiTakeOverMessage
                {
                    GameId = data.GameId,
                    GamePrefix = "renratro",
                    PlayerId = id
                });
        }

        return gameData;
    }

    #endregion
}
