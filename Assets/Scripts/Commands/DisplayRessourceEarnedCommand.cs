/*
 * Animates resources a player earns: each one flies from a bank display to where it is shown, then
 * the counts are updated and the code decides whether to close the bank. A single cult resource
 * (Fire, Water, Earth or Air) goes through CultsManager instead. The bank stays open when another
 * resource or score display is still waiting in MessageManager's queue, so consecutive displays
 * share it. Execute and DoExecute both turn synchronous exceptions into a rejection; exceptions
 * inside later callbacks are not caught here.
 */
namespace Assets.Scripts.Commands
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    using Promises;

    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using garvoVo.Logic.RENRATRO.Model.Actions;

    using I2.Loc;

    using UnityEngine;

    /// <summary>
    /// definition of display of earing ressource from action
    /// </summary>
    public class DisplayRessourceEarnedCommand : ICommand
    {
        public DisplayRessourceEarnedCommand(Guid playerId, Dictionary<RessourceType, int> earnedRessources, IncomeSource source)
        {
            this.PlayerId = playerId;
            this.EarnedRessources = earnedRessources;
            this.IncomeSource = source;
        }

        private Guid PlayerId { get; set; }

        private Dictionary<RessourceType, int> EarnedRessources { get; set; }

        /// <summary>
        /// Public and settable, unlike the other values; whatever it holds when DoExecute runs is
        /// the source passed to ResourceMover.ShowSource.
        /// </summary>
        public IncomeSource IncomeSource { get; set; }

        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            
            try
            {
                this.DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }

            return def.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            try
            {
                // The round scrolls are hidden on both branches before any resource animation
                // starts.
                RoundScrollsManager._.Hide(true);

                // The cult path is taken only when the dictionary holds exactly one entry and that
                // entry is one of the four cult types. A cult entry alongside anything else, or an
                // empty dictionary, goes to the bank path.
                if (this.EarnedRessources.Count == 1
                    && (this.EarnedRessources.ContainsKey(RessourceType.Fire)
                        || this.EarnedRessources.ContainsKey(RessourceType.Water)
                        || this.EarnedRessources.ContainsKey(RessourceType.Earth)
                        || this.EarnedRessources.ContainsKey(RessourceType.Air)))
                {

                    // Chain: initialise the cult view, show the earned cult for this player, hide
                    // the view, then resolve. First() is the sole entry because Count is 1.
                    CultsManager._.Init(null, string.Empty, 0).Done(() => 
                        CultsManager._.DisplayCultEarned(PlayerId, this.EarnedRessources.First()).Done(() => 
                            CultsManager._.HidePromise().Done(() => def.Resolve())));
                    
                    // This runs as soon as the chain has been set up; it does not wait for the
                    // Init, display or hide steps to finish.
                    CultsManager._.UpdateCult(this.EarnedRessources.First().Key, PlayerId);
                }
                else
                {
                    // count and currentcount give each MoveFromBank call its position in the
                    // batch: with three entries the calls get 0, 1 and 2 out of 3. An empty
                    // dictionary still opens the bank, moves nothing and goes through the closing
                    // step.
                    int count = this.EarnedRessources.Count;
                    int currentcount = 0;
                    PlayerInfo playerhud = PlayerInfosManager._.GetPlayerInfo(this.PlayerId);
                    ResourceMover._.ShowSource(this.IncomeSource, PlayerId);

                    // Everything below runs once the bank's Enter transition calls back, so the
                    // exchange panel's state at that moment decides the target.
                    ResourceMover._.Bank.StartTransition("Enter", 
                        () =>
                            {
                                // When the exchange panel is shown, resources fly to its slots and
                                // its data is updated; otherwise they go to this player's HUD.
                                if (ExchangesManager._.shown)
                                {
                                    foreach (var item in this.EarnedRessources)
                                    {

                                        var ressource = PrefabHolder._.GetRessourceVignette(item.Key);
                                        var target = ExchangesManager._.GetRessourceTransform(item.Key);

                                        // Each resource's completion callback is empty; the finish
                                        // is timed by the fixed delay below, not by the moves
                                        // themselves.
                                        ResourceMover._.MoveFromBank(
                                            ressource,
                                            item.Value,
                                            target,
                                            currentcount,
                                            count,
                                            () => { });

                                        currentcount++;
                                    }
                                    
                                    // Always hide bank display last
                                    Run.After(
                                        ParameterHolder.Instance.GUIMovementDuration * 3f,
                                        () =>
                                            {

                                                // After three GUIMovementDuration (1.5 for 0.5), the
                                                // queue is scanned; any pending resource-earned,
                                                // resource-paid, score-earned or score-paid display
                                                // keeps the bank open for that display.
                                                bool hidebank = true;

                                                foreach (var comm in MessageManager._.GetQueuedDisplays())
                                                {
                                                    if (comm.GetType() == typeof(DisplayRessourceEarnedCommand)
                                                        || (comm.GetType() == typeof(DisplayPayedRessourcesCommand)
                                                        || (comm.GetType() == typeof(DisplayEarnScoreCommand))
                                                        || (comm.GetType() == typeof(DisplayPayedScoreCommand))))
                                                    {
                                                        hidebank = false;
                                                        break;
                                                    }
                                                }

                                                // The exchange panel is updated first; the bank
                                                // decision is only acted on once that update's
                                                // promise is done.
                                                ExchangesManager._.UpdateData(this.EarnedRessources).Done(
                                                    () =>
                                                        {
                                                            if (hidebank)
                                                            {

                                                                // Closing: the bank's Exit transition resets the
                                                                // current source, calls
                                                                // PlayerInfosManager.UpdateData(true) and resolves;
                                                                // the source's Exit transition is started alongside
                                                                // it without waiting.
                                                                ResourceMover._.Bank.StartTransition(
                                                                    "Exit",
                                                                    () =>
                                                                        {
                                                                            ResourceMover._.CurrentSource = IncomeSource.None;
                                                                            PlayerInfosManager._.UpdateData(true);
                                                                            def.Resolve();
                                                                        });

                                                                ResourceMover._.Source.StartTransition("Exit");

                                                            }
                                                            else
                                                            {
                                                                // With another resource or score display queued, the
                                                                // promise resolves with the bank still open for that
                                                                // display to use.
                                                                def.Resolve();
                                                            }
                                                        });
                                            });
                                }
                                else
                                {
                                    // The player HUDs are reordered before the targets are looked
                                    // up on this player's HUD.
                                    PlayerInfosManager._.Reorder();

                                    foreach (var item in this.EarnedRessources)
                                    {

                                        var ressource = PrefabHolder._.GetRessourceVignette(item.Key);
                                        var target = playerhud.GetRessourceTransform(item.Key);

                                        ResourceMover._.MoveFromBank(
                                            ressource,
                                            item.Value,
                                            target,
                                            currentcount,
                                            count,
                                            () => { });
                                        
                                        currentcount++;
                                    }

                                    // Always hide bank display last
                                    Run.After(
                                        ParameterHolder.Instance.GUIMovementDuration * 3f,
                                        () =>
                                            {
                                                
                                                bool hidebank = true;

                                                foreach (var comm in MessageManager._.GetQueuedDisplays())
                                                {
                                                    if (comm.GetType() == typeof(DisplayRessourceEarnedCommand)
                                                        || (comm.GetType() == typeof(DisplayPayedRessourcesCommand)
                                                        || (comm.GetType() == typeof(DisplayEarnScoreCommand))
                                                        || (comm.GetType() == typeof(DisplayPayedScoreCommand))))
                                                    {
                                                        hidebank = false;
                                                        break;
                                                    }
                                                }

                                                // Only this player's HUD data is updated with the
                                                // earned amounts; the closing step then matches the
                                                // exchange branch.
                                                PlayerInfosManager._.UpdateData(PlayerId, this.EarnedRessources, false).Done(
                                                    () =>
                                                        {
                                                            if (hidebank)
                                                            {

                                                                ResourceMover._.Bank.StartTransition(
                                                                    "Exit", 
                                                                    () =>
                                                                        {
                                                                            ResourceMover._.CurrentSource = IncomeSource.None;
                                                                            PlayerInfosManager._.UpdateData(true);
                                                                            def.Resolve();
                                                                        });
                                                                
                                                                ResourceMover._.Source.StartTransition("Exit");
                                                            }
                                                            else
                                                            {
                                                                def.Resolve();
                                                            }
                                                        });
                                            });
                                }
                            });
                }
            }
            catch (Exception e)
            {
                def.Reject(e);
            }
        }

        public string MessageAsString()
        {
            // With no entries there is nothing to report, so no game data is read and an empty
            // string is returned.
            if (this.EarnedRessources.Count == 0)
            {
                return string.Empty;
            }

            var game = GameHolder._.GetCurrentGameData().Data;
            string ressources = string.Empty;
            
            // Each entry adds its localized name, a colon, the amount and three spaces: Fire 2 and
            // Water 1 give "<Fire>: 2   <Water>: 1   ", with the trailing spaces kept.
            foreach (var item in this.EarnedRessources)
            {
                ressources += ScriptLocalization.Get("RessourceType_" + item.Key) + ": " + item.Value + "   ";
            }

            return string.Format(ScriptLocalization.Get("DisplayRessourceEarnedCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction), ressources);
        }

    }

}
