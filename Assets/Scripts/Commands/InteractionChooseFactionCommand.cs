/*
 * Runs the step where a player picks a faction, and who controls the player decides what happens.
 * Execute wraps DoExecute in a Deferred, so an exception thrown synchronously rejects the promise,
 * and every path that completes resolves it. Before branching, DoExecute stores a Game built from
 * the current data, with the same Id, in MainGameScreenManager.LastStadium and turns off revert
 * interactivity. AI players get their choice computed on a thread-pool worker, local humans get
 * the players screen set up, and any other player is ignored.
 */
using System;
using System.Linq;
using System.Threading;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Map;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Promises;
using _GarvoVoLibs;
using UnityEngine;

namespace Assets.Scripts.Commands
{
    public class InteractionChooseFactionCommand : ICommand
    {
        public InteractionChooseFactionCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            MainGameScreenManager._.LastStadium = new garvoVo.Logic.RENRATRO.Model.Game(gameData.Data);
            MainGameScreenManager._.LastStadium.Id = gameData.Data.Id;

            LeftSideConsoleManager._.SetRevertInteractivity(false);
            // && binds tighter than ||, so this holds for an AI player, or for a local player when
            // AlwaysAI is on.
            if (gameData.AiPlayers.Contains(PlayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId))
            {
                // The player's position in PlayerGuidsSorted selects which configured AI plays it.
                var playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                ThreadPool.QueueUserWorkItem(o =>
                    {
                        try
                        {
                            AIHolder.Instance.SelectedAI(playernumber).AI.ChooseFaction(
                                GameHolder.Instance.
                                          GetCurrentGameData().Data,
                                GameHolder.Instance.
                                          GetCurrentGameData().Data.Players[PlayerId],
                                MessageManager.Instance);
                        }
                        catch (Exception err)
                        {
                            // Errors on the worker can only be logged, because the promise has
                            // already been resolved by then.
                            Db.LogException(err.Message, err);
                        }
                    });


                // Resolves as soon as the work is queued, not when the AI has chosen.
                def.Resolve();
                return;
            }
            if (gameData.LocalPlayers.Contains(PlayerId))
            {
                PlayersManager._.Init(true, PlayerId);
                def.Resolve();
                return;
            }
            // Players that are neither AI nor local need nothing here, so the command just
            // completes.
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionChooseFactionCommand"), game.Players[PlayerId].Name);
        }

        private Guid PlayerId { get; set; }

        #region ICommand Members

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }

            return def.Promise();
        }

        #endregion
    }
}
