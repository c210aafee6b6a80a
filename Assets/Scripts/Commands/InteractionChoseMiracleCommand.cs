/*
 * Asks a player to pick a miracle. AI players, and local players when AlwaysAI is set, get the
 * choice from their AI on a thread-pool thread. A local human taps a miracle in the miracles view
 * and confirms it, which hides the view and sends the miracle id through MessageManager. The
 * promise resolves once the interaction is set up, before any choice exists.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using BitBenderGames;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.AI;

namespace Assets.Scripts.Commands
{
    public class InteractionChoseMiracleCommand : ICommand
    {
        private Guid PlayerId { get; set; }    
        /// <summary>
        /// Holds the last tapped miracle; the confirm action reads it at press time, so only the
        /// final tap before confirming is sent.
        /// </summary>
        private int selectedMiracleId;

        public InteractionChoseMiracleCommand(Guid playerId)
        {
            this.PlayerId = playerId;
        }       

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            if ((gameData.AiPlayers.Contains(PlayerId)) || (AIHolder._.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                // The AI decides off the main thread and reports through MessageManager;
                // exceptions are logged and do not affect the resolved promise.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        AIHolder._.SelectedAI(playernumber).AI.ChoseMiracle(GameHolder._.GetCurrentGameData().Data, GameHolder._.GetCurrentGameData().Data.Players[PlayerId], MessageManager.Instance);
                    }
                    catch (Exception e)
                    {
                        _GarvoVoLibs.Db.LogException(e.Message, e, null);
                    }
                });
                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(this.PlayerId))
            {
                PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionChoseMiracle"));
                var data = gameData.Data;
                var player = data.Players[this.PlayerId];  
                Action confirmAction = delegate
                {
                    MiraclesManager._.Hide();
                    MessageManager._.RequestCompleteChooseInteger(selectedMiracleId, player.Id);
                };

                // Each tap records the miracle and shows the confirm option for it.
                Action<int> miracleAction = delegate(int miracleId)
                {
                    selectedMiracleId = miracleId;
                    MiraclesManager._.ShowConfirm(confirmAction, selectedMiracleId, PlayerId);
                };
                MiraclesManager._.Init(miracleAction, I2.Loc.ScriptLocalization.Get("InteractionChoseMiracleDescription"));
                def.Resolve();
            }
            else
            {
                // Players that are neither AI nor local get no interaction here.
                def.Resolve();
            }
        }        

        public string MessageAsString()
        {
            var data = GameHolder._.GetCurrentGameData().Data;
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionChoseMiracleCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + data.Players[PlayerId].Faction.ToString()));
        }    


        /// <summary>
        /// Only a synchronous exception from DoExecute rejects the promise.
        /// </summary>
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

    }
}
