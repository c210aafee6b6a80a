using System;
using System.Collections.Generic;
using Assets._GarvoVoLibs.Net;
using Assets.Scripts.RENRATROSpecific;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using Net.Net;
using Promises;

namespace Assets.Scripts.RENRATROHubs
{
    /// <summary>
    /// The game hub as the RENRATRO client reaches it: the server's hub (stubs/Server), and a game asked for by id, which
    /// the server keeps as creation data and turn steps, rebuilt here through the logic.
    /// </summary>
    public class RENRATROGameHub : GameHub
    {
        public Promise<GameReplySignal<Game>> Game(GameSignal signal)
        {
            var reply = new Deferred<GameReplySignal<Game>>();
            TurnStepAdditionalDataTuple record = Record(signal.GameId);
            if (record == null)
            {
                reply.Reject(new Exception("The server has no game " + signal.GameId));
            }
            else
            {
                reply.Resolve(new GameReplySignal<Game> { Game = Rebuild(record) });
            }
            return reply.Promise();
        }

        /// <summary>The game of a server record at its last turn step.</summary>
        public static Game Rebuild(TurnStepAdditionalDataTuple record)
        {
            var data = (RENRATROAdditionalGameData)record.AdditionalGameData;
            data.MapDescriptor = MapReader.ReadMap(MessageManager._.GameAssembly, JsonHelper.Deserialize<Dictionary<FactionType, int>>, data.MapName);
            Game game = GameLogicController.CreateNewGame(data.GameType, data.GameId, data.TurnTimeInMinutes, data.SortedPlayerNamePairs, data.CustomGameTimeoutMode,
                data.RankedGameTimeMode, data.FireAndIceExpansion, data.SelectionMode, data.MapDescriptor, data.KeepPassOrder, data.UseMapScores, data.RandomSeed);
            OnlinePlayManagerBase<Game, Player, Statistics>.RepopulateGameByTurnsteps(new GameLogicController(), game, new RENRATRODummyMessageManager(),
                record, new ReloadMessageManager(false) { Game = game });
            return game;
        }
    }
}
