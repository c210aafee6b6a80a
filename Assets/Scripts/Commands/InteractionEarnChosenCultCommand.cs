/*
 * Asks a player to choose a cult track. AI players, and local players when AlwaysAI is set, get
 * the choice from their AI on a worker thread, with Amount passed along. A local human picks a
 * cult in the cults view and confirms it; once the view has hidden, the chosen resource is sent
 * through MessageManager. When mana is already being handed out this round, an overlay animation
 * plays first, and the promise waits for it.
 */
using System;
using System.Linq;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using BitBenderGames;
using Newtonsoft.Json;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.AI;

namespace Assets.Scripts.Commands
{
    public class InteractionEarnChosenCultCommand : ICommand
    {
        private Guid PlayerId { get; set; }
        /// <summary>
        /// Passed only to the AI; the local selection does not use it.
        /// </summary>
        int Amount { get; set; }
        /// <summary>
        /// Holds the last picked cult; the confirm action reads it when pressed, so later picks
        /// replace earlier ones.
        /// </summary>
        private RessourceType selectedCult;
        public InteractionEarnChosenCultCommand(Guid playerId, int amount)
        {
            this.PlayerId = playerId;
            this.Amount = amount;
        }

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

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            if ((gameData.AiPlayers.Contains(PlayerId)) || (AIHolder._.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        // The AI decides off the main thread; exceptions are logged and cannot
                        // reject the promise.
                        AIHolder._.SelectedAI(playernumber).AI.EarnChosenCult(GameHolder._.GetCurrentGameData().Data, GameHolder._.GetCurrentGameData().Data.Players[PlayerId], MessageManager.Instance, Amount);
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
                // Wrapped in a delegate so it can run either at once or after the overlay
                // animation finishes.
                Action action = delegate
                {
                    PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionEarnChosenCult"));
                    Action<RessourceType> cultAction = delegate(RessourceType culttype)
                    {
                        selectedCult = culttype;

                        Action confirmAction = delegate
                        {
                            // The choice is sent only after the hide promise completes.
                            CultsManager._.HidePromise().Done(delegate
                            {
                                MessageManager._.RequestCompleteChooseRessource(selectedCult, this.PlayerId);
                            });
                        };
                        CultsManager._.EnableAction(confirmAction);
                    };
                    CultsManager._.Init(cultAction, I2.Loc.ScriptLocalization.Get("InteractionEarnChosenCultDescription"), 0);
                    // Because the promise resolves inside this delegate, it waits for the overlay
                    // animation whenever one is played.
                    def.Resolve();
                };

                // When mana is already being collected this round, the mini turn is switched off
                // and the player's overlay animation plays before the cult view opens.
                if (gameData.Data.RoundDescription.AlreadyGettingMana)
                {
                    MainGameScreenManager._.MiniTurn = false;
                    RENRATROOverlayManager._.DoAnimation(gameData.Data.Players[PlayerId], true).Done(action);
                }
                else
                {
                    action.Invoke();
                }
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
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionEarnChosenCultCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + data.Players[PlayerId].Faction));
        }
    }
}
