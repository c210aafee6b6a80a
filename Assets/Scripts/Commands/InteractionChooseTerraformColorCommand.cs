/*
 * Sends a terraform colour decision for one field to the AI when the player is controlled by the
 * AI. The constructor stores the field id, the number of free shovels and the end-of-round flag.
 * DoExecute passes these unchanged to the selected AI's ChooseTerraformColor on a thread-pool
 * worker, along with game data read afresh and MessageManager. Local humans and all other players
 * fall straight through to an immediate resolve. Execute turns a synchronous exception into a
 * rejection, while failures inside the AI are only logged.
 */
using System;
using System.Linq;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.Map;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using Promises;
using _GarvoVoLibs;
using UnityEngine;

namespace Assets.Scripts.Commands
{
    public class InteractionChooseTerraformColorCommand : ICommand
    {
        public InteractionChooseTerraformColorCommand(Guid playerId, int fieldid, int freeshovels, bool endOfRound)
        {
            PlayerId = playerId;
            Fieldid = fieldid;
            Freeshovels = freeshovels;
            EndOfRound = endOfRound;
        }

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            if (gameData.AiPlayers.Contains(PlayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId))
            {
                // The index in PlayerGuidsSorted selects the AI configured for this player.
                var playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {

                        // Game data is read again on the worker when the work runs, not taken from
                        // gameData at the top of DoExecute.
                        AIHolder.Instance.SelectedAI(playernumber).AI.ChooseTerraformColor(
                            GameHolder.Instance.
                                      GetCurrentGameData().Data,
                            GameHolder.Instance.
                                      GetCurrentGameData().Data.
                            Players[PlayerId],
                            MessageManager.Instance, Fieldid,
                            Freeshovels, EndOfRound);
                    }
                    catch (Exception err)
                    {
                        Db.LogException(err.Message, err);
                    }
                });


                // Resolves once the work is queued, before the AI has decided.
                def.Resolve();
                return;
            }
            // Any player not played by the AI needs nothing from this command.
            def.Resolve();
        }

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            // The argument is the localised faction name, looked up by the key "FactionName"
            // followed by the faction's string form.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionChooseTerraformColorCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction)); 
        }

        private Guid PlayerId { get; set; }

        private int Fieldid { get; set; }

        private int Freeshovels { get; set; }

        private bool EndOfRound { get; set; }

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
