/*
 * Runs the SpendPriestForCult step of a player's AI when that player is AI-controlled. Execute
 * wraps DoExecute so that a synchronous exception rejects the returned promise. In every other
 * case the promise resolves immediately. The AI call is queued on a thread-pool worker, and the
 * promise does not wait for it to finish. For other players the command resolves and does nothing.
 */
using System;
using Promises;
using garvoVo.BaseLogic;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using System.Threading;

namespace Assets.Scripts.Commands
{
    public class InteractionSpendPriestForCultCommand : ICommand
    {
        public InteractionSpendPriestForCultCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception exc)
            {
                def.Reject(exc);
            }
            return def.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            // && binds tighter than ||, so AlwaysAI only counts for local players. A player listed
            // in AiPlayers qualifies on its own.
            if (gameData.AiPlayers.Contains(PlayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId))
            {
                // The AI is picked by the player's index in PlayerGuidsSorted.
                var playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        AIHolder.Instance.SelectedAI(playernumber).AI.SpendPriestForCult
                            (GameHolder.Instance.GetCurrentGameData().Data,
                            GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId],
                            MessageManager.Instance);
                    }
                    catch (Exception exc)
                    {
                        // The deferred is already resolved by the time this runs, so a worker
                        // failure is only logged.
                        _GarvoVoLibs.Db.LogException(exc.Message, exc, null);
                    }
                });
                def.Resolve();
            }
            else
            {
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var game = GameHolder.Instance.GetCurrentGameData().Data;

            // The faction name is itself localized, using the key "FactionName" followed by the
            // faction value.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionSpendPriestForCultCommand"),
                I2.Loc.ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
        }
    }
}
