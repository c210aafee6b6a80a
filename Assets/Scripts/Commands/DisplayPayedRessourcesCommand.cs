/*
 * Animates a player paying resources and settles a promise when the animation is done. After
 * hiding the round scroll, DoExecute takes one of three paths. With an empty payment it only
 * decides whether to close the bank. When the exchange panel is shown, vignettes move using the
 * exchange panel's resource slots. Otherwise the player's HUD is charged and vignettes move from
 * the HUD into the bank. Each non-empty path opens the bank, starts the moves, waits a fixed delay
 * and then closes the bank unless another transfer display is queued in MessageManager.
 * MessageAsString lists the paid amounts.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


using garvoVo.Logic.RENRATRO;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using I2.Loc;

namespace Assets.Scripts.Commands
{
    public class DisplayPayedRessourcesCommand : ICommand
    {
        public DisplayPayedRessourcesCommand(Guid playerId, Dictionary<RessourceType, int> paymentDict)
        {
            PlayerId = playerId;
            PaymentDict = paymentDict;
        }

        private Guid PlayerId { get; set; }
        private Dictionary<RessourceType, int> PaymentDict { get; set; }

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
        /// This try covers only work done before DoExecute returns; a null PaymentDict, for
        /// instance, fails at Count and rejects def.
        /// </summary>
        private void DoExecute(Promises.Deferred<Exception> def)
        {
            try
            {
                //Hide Scroll
                RoundScrollsManager.Instance.Hide(true);
                // count is the number of distinct resource types, and currentcount gives each move
                // its index from 0 to count-1, e.g. three types get indexes 0, 1 and 2 out of 3.
                var count = PaymentDict.Count;
                var currentcount = 0;
                // An empty payment plays no Enter transition and moves nothing, but it may still
                // close a bank left open by an earlier transfer display.
                if(count == 0)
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
                    if(hidebank)
                    {
                        ResourceMover.Instance.Bank.StartTransition("Exit", () =>
                        {
                            ResourceMover.Instance.CurrentSource = IncomeSource.None;
                            PlayerInfosManager.Instance.UpdateData(true);
                            def.Resolve();
                        });
                        ResourceMover.Instance.Source.StartTransition("Exit", null);
                    }
                    else
                    {
                        def.Resolve();
                    }
                    // Returning here keeps the empty case from reaching the Enter paths below.
                    return;
                }
                PlayerInfo playerhud = PlayerInfosManager.Instance.GetPlayerInfo(PlayerId);
                // When the exchange panel is up, it is updated with the payment, and its
                // GetRessourceTransform supplies each vignette's transform in place of the
                // player's HUD.
                if(ExchangesManager.Instance.shown)
                {
                    ResourceMover.Instance.Bank.StartTransition("Enter", () =>
                    {
                        ExchangesManager.Instance.UpdateData(PaymentDict);
                        foreach(var kvp in PaymentDict)
                        {
                            GameObject ressourceObject = PrefabHolder.Instance.GetRessourceVignette(kvp.Key);
                            Transform destination = ExchangesManager.Instance.GetRessourceTransform(kvp.Key);
                            // The move's completion callback is empty; completion is tracked only
                            // by the Run.After delay below.
                            ResourceMover.Instance.MoveToBank(ressourceObject, kvp.Value, destination, currentcount, count, () =>
                            {
                            });
                            currentcount++;
                        }
                        // Waits three times GUIMovementDuration, e.g. 1.5 for a duration of 0.5,
                        // before deciding whether to close the bank.
                        Run.After(ParameterHolder.Instance.GUIMovementDuration*3f, () =>
                        {
                            // A queued score or resource transfer display keeps the bank open for
                            // it and def resolves now; otherwise def resolves only when the bank's
                            // Exit transition ends.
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
                            if(hidebank)
                            {
                                ResourceMover.Instance.Bank.StartTransition("Exit", () =>
                                {
                                    ResourceMover.Instance.CurrentSource = IncomeSource.None;
                                    PlayerInfosManager.Instance.UpdateData(true);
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
                }
                else
                {
                    ResourceMover.Instance.Bank.StartTransition("Enter", () =>
                    {
                        // The HUD is charged with the full PaymentDict before any vignette moves,
                        // while the animation uses the adjusted copy built next.
                        PlayerInfosManager.Instance.UpdateData(PlayerId, PaymentDict, true);
                        // Copying keeps the ManaBurn adjustment out of PaymentDict, which
                        // MessageAsString still reads with its unadjusted values.
                        var moved = new Dictionary<RessourceType, int>(PaymentDict);
                        // ManaBurn is halved with integer division and that half is added to
                        // ManaRed, which is created at 0 if absent. Example: {ManaBurn: 5} becomes
                        // {ManaBurn: 2, ManaRed: 2}, so two types are animated.
                        if(moved.ContainsKey(RessourceType.ManaBurn))
                        {
                            if(!moved.ContainsKey(RessourceType.ManaRed))
                            {
                                moved[RessourceType.ManaRed] = 0;
                            }
                            moved[RessourceType.ManaBurn] /= 2;
                            moved[RessourceType.ManaRed] += moved[RessourceType.ManaBurn];
                        }
                        foreach(var kvp in moved)
                        {
                            GameObject ressourceObject = PrefabHolder.Instance.GetRessourceVignette(kvp.Key);
                            Transform origin = playerhud.GetRessourceTransform(kvp.Key);
                            // The total passed is moved.Count, which exceeds PaymentDict.Count by
                            // one when ManaRed was added above.
                            ResourceMover.Instance.MoveToBank(ressourceObject, kvp.Value, origin, currentcount, moved.Count, () =>
                            {
                            });
                            currentcount++;
                        }
                        // Same delayed closing rule as the exchange-panel branch.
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
                            if(hidebank)
                            {
                                ResourceMover.Instance.Bank.StartTransition("Exit", () =>
                                {
                                    ResourceMover.Instance.CurrentSource = IncomeSource.None;
                                    PlayerInfosManager.Instance.UpdateData(true);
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
                }
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
        }

        public string MessageAsString()
        {
            // An empty payment gives an empty log line, matching the path that moves nothing.
            if(PaymentDict.Count == 0)
                return string.Empty;

            var game = GameHolder.Instance.GetCurrentGameData().Data;

            // Each entry adds its localized "RessourceType_" name, " : ", the amount and three
            // spaces, in the dictionary's enumeration order. For example, {ManaRed: 2} gives the
            // ManaRed label followed by " : 2   ".
            string ressourcesString = string.Empty;
            foreach(var item in PaymentDict)
            {
                ressourcesString += ScriptLocalization.Get("RessourceType_" + item.Key) + " : " + item.Value + "   ";
            }
            return string.Format(
                ScriptLocalization.Get("DisplayPayedRessourcesCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction),
                ressourcesString);
        }
    }
}
