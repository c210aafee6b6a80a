/*
 * Animates a score gain for one player and reports completion through a promise. Execute hands a
 * Deferred to DoExecute, which hides the round scroll, shows the income source, plays the bank's
 * Enter transition and moves a score vignette out of the bank to the player's score slot. After a
 * fixed delay, it applies the score to the HUD. The bank closes only if no other bank-related
 * display is waiting in the MessageManager queue, so consecutive gains and payments share one open
 * bank. MessageAsString gives the localized log line.
 */
using UnityEngine;

using System;


using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayEarnScoreCommand : ICommand
    {
        public DisplayEarnScoreCommand(Guid playerId, int amount, IncomeSource source)
        {
            PlayerId = playerId;
            Amount = amount;
            Source = source;
        }

        private Guid PlayerId { get; set; }
        private int Amount { get; set; }
        private IncomeSource Source { get; set; }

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
        /// The catch below covers only code running before DoExecute returns, not the transition,
        /// move or timer callbacks if they are invoked afterwards.
        /// </summary>
        private void DoExecute(Promises.Deferred<Exception> def)
        {
            try
            {
                //Hide Scroll
                RoundScrollsManager.Instance.Hide(true);

                PlayerInfo playerhud = PlayerInfosManager.Instance.GetPlayerInfo(PlayerId);
                ResourceMover.Instance.ShowSource(Source, PlayerId);
                ResourceMover.Instance.Bank.StartTransition("Enter", () =>
                {
                    GameObject ressourceObject = PrefabHolder.Instance.GetScoreVignette();
                    Transform origin = playerhud.GetScroreTransform();
                    ResourceMover.Instance.MoveFromBank(ressourceObject, Amount, origin, 0, 1, () =>
                    {
                    });
                    // Waits three movement durations, e.g. 1.5 when GUIMovementDuration is 0.5,
                    // before the score is applied to the HUD.
                    Run.After(ParameterHolder.Instance.GUIMovementDuration*3f, () =>
                    {
                        // If any queued display is a score or resource transfer, the bank stays
                        // open for it and this command resolves without playing Exit.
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
                        // def settles only after the HUD's score update promise completes; when
                        // the bank closes, it waits further until the bank's Exit transition ends.
                        PlayerInfosManager.Instance.UpdateScore(PlayerId, Amount, false).Done(() =>
                        {
                            if(hidebank)
                            {
                                ResourceMover.Instance.Bank.StartTransition("Exit", () =>
                                {
                                    ResourceMover.Instance.CurrentSource = IncomeSource.None;
                                    PlayerInfosManager.Instance.UpdateData(false);
                                    def.Resolve();
                                });
                                ResourceMover.Instance.Source.StartTransition("Exit", null);
                            }
                            else
                            {
                                def.Resolve();
                            }
                        });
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
                ScriptLocalization.Get("DisplayEarnScoreCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction),
                Amount);
        }
    }
}
