/*
 * Has a player choose which cult to pay into, either through the AI on a worker thread or through
 * the cults panel for a local player. The local flow works in two steps. Picking a cult type
 * stores it and arms a confirm action. Running that confirm action hides the panel and sends the
 * stored type through RequestCompleteChooseRessource. The amount shown comes from the
 * PayChosenCultAction waiting in RoundDescription.ActionToComplete. The returned promise resolves
 * once setup is done, or is rejected if setup throws.
 */
using garvoVo.Logic.RENRATRO.Model;
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Model.Actions;
using _GarvoVoLibs;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.RENRATRO.AI;

namespace Assets.Scripts.Commands
{
    public class InteractionPayChosenCultCommand : ICommand
    {
        /// <summary>
        /// The last cult type picked. The confirm action reads it when it runs, so a later pick
        /// replaces an earlier one.
        /// </summary>
        private RessourceType selectedCult;

        public InteractionPayChosenCultCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        #region Implementation of ICommand

        public Promise<Exception> Execute()
        {
            Deferred<Exception> deferred = new Deferred<Exception>();
            try
            {
                DoExecute(deferred);
            }
            catch (Exception ex)
            {
                deferred.Reject(ex);
            }
            return deferred.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            GameData<Game, Player, Statistics> gameData = GameHolder.Instance.GetCurrentGameData();

            if ((gameData.AiPlayers.Contains(PlayerId)) || (AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);

                System.Threading.ThreadPool.QueueUserWorkItem
                (x =>
                 {
                     try
                     {
                         // Exceptions on the worker thread are logged only, because the promise is
                         // resolved right after the work is queued.
                         AIHolder.Instance.SelectedAI(playernumber).AI.PayChosenCult(
                                 GameHolder.Instance.GetCurrentGameData().Data,
                                 GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId],
                                 MessageManager.Instance);
                     }
                     catch (Exception er)
                     {
                         _GarvoVoLibs.Db.LogException(er.Message, er);
                     }
                 }
                );

                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(PlayerId))
            {
                PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionPayChosenCult"));


                // Each pick calls EnableAction again with a new action. The sent value is always
                // selectedCult as it stands when confirm runs.
                Action<RessourceType> culttypechosedaction = (RessourceType culttype) =>
                                                            {
                                                                selectedCult = culttype;

                                                                Action action = () =>
                                                                                {
                                                                                    CultsManager.Instance.Hide();
                                                                                    MessageManager.Instance.RequestCompleteChooseRessource(selectedCult, PlayerId);
                                                                                };

                                                                CultsManager.Instance.EnableAction(action);

                                                            };

                // The direct cast throws if ActionToComplete is not a PayChosenCultAction, and
                // .Amount throws if it is null. Execute's catch turns either case into a rejected
                // promise.
                CultsManager.Instance.Init(culttypechosedaction, I2.Loc.ScriptLocalization.Get("InteractionPayChosenCultDescription"),
                      ((PayChosenCultAction)gameData.Data.RoundDescription.ActionToComplete).Amount);

                def.Resolve();
            }
            else
            {
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var gameData = GameHolder.Instance.GetCurrentGameData().Data;
            // The faction enum name is used directly as the localization key.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionPayChosenCultCommand"),
                I2.Loc.ScriptLocalization.Get(gameData.Players[PlayerId].Faction.ToString()));
        }

        #endregion
    }
}
