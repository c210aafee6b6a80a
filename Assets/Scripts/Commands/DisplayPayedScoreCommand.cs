/*
 * Animates a player paying score into the bank and settles a promise when done. DoExecute hides
 * the round scroll, opens the bank, deducts the score on the player's HUD and moves a score
 * vignette between the HUD's score slot and the bank. After a fixed delay, it closes the bank
 * unless another transfer display is queued in MessageManager. MessageAsString reports the faction
 * and the cost.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayPayedScoreCommand : ICommand
    {
        public DisplayPayedScoreCommand(Guid playerId, int scoreCost)
        {
            PlayerId = playerId;
            ScoreCost = scoreCost;
        }

        private Guid PlayerId { get; set; }
        private int ScoreCost { get; set; }

        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
            return def.Promise();
        }

        /// <summary>
        /// Exceptions thrown before this method returns reject def; an exception from a callback
        /// invoked after DoExecute returns is not caught here.
        /// </summary>
        private void DoExecute(Promises.Deferred<Exception> def)
        {
            try
            {
                //Hide Scroll
                RoundScrollsManager.Instance.Hide(true);

                PlayerInfo playerhud = PlayerInfosManager.Instance.GetPlayerInfo(PlayerId);
                ResourceMover.Instance.Bank.StartTransition("Enter", () =>
                {
                    // Unlike DisplayEarnScoreCommand, the score update's result is not awaited.
                    // The HUD change starts alongside the move, and def's timing rests only on the
                    // delay below.
                    PlayerInfosManager.Instance.UpdateScore(PlayerId, ScoreCost, true);
                    GameObject ressourceObject = PrefabHolder.Instance.GetScoreVignette();
                    Transform destination = playerhud.GetScroreTransform();
                    // Index 0 of 1 marks this as the only vignette in the move.
                    ResourceMover.Instance.MoveToBank(ressourceObject, ScoreCost, destination, 0, 1, () =>
                    {
                    });
                    // After three GUIMovementDuration periods, e.g. 3 for a duration of 1, the
                    // queue is scanned for a score or resource transfer display that will reuse
                    // the open bank.
                    Run.After(ParameterHolder.Instance.GUIMovementDuration*3f, () =>
                    {
                        bool hidebank = true;
                        foreach(var m in MessageManager.Instance.GetQueuedDisplays())
                        {
                            if(m.GetType() == typeof(DisplayRessourceEarnedCommand) ||
                                m.GetType() == typeof(DisplayPayedRessourcesCommand) ||
                                m.GetType() == typeof(DisplayEarnScoreCommand) ||
                                m.GetType() == typeof(DisplayPayedScoreCommand))
                            {
                                hidebank = false;
                                break;
                            }
                        }
                        // Only the bank plays Exit here, and def resolves in its callback; if the
                        // bank stays open, def resolves at once.
                        if(hidebank)
                        {
                            ResourceMover.Instance.Bank.StartTransition("Exit", () =>
                            {
                                ResourceMover.Instance.CurrentSource = IncomeSource.None;
                                PlayerInfosManager.Instance.UpdateData(true);
                                def.Resolve();
                            });
                        }
                        else
                        {
                            def.Resolve();
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
        }

        public string MessageAsString()
        {
            var game = GameHolder.Instance.GetCurrentGameData().Data;

            return string.Format(
                ScriptLocalization.Get("DisplayPayedScoreCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction),
                ScoreCost);
        }
    }
}
