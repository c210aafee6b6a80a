/*
 * Shows which miracle a player claimed, skipping the animation for local players. For any other
 * player, the miracles panel is prepared, the code waits 1.3 GUI movement durations, highlights
 * the miracle, waits one more duration, hides the panel and then resolves. The promise from
 * Execute therefore stays pending until the whole sequence has run. MessageAsString names the
 * faction and the miracle id.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayClaimedMiracleCommand : ICommand
    {
        public DisplayClaimedMiracleCommand(Guid playerId, int miracleId)
        {
            this.PlayerId = playerId;
            this.MiracleId = miracleId;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // A local player's claim resolves right away with no panel shown.
            if (GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().LocalPlayers.Contains(this.PlayerId))
            {
                def.Resolve();
            }
            else
            {
                MiraclesManager._.Init();
                // The same timing applies as for city bonuses: with a duration of 0.5 s, the
                // highlight starts after 0.65 s and the panel hides 0.5 s after the highlight's
                // promise is done. The nested callbacks keep Init, highlight, wait and Hide
                // strictly in that order.
                Run.After(ParameterHolder._.GUIMovementDuration*1.3f,delegate {
                    MiraclesManager._.HighlightMiracle(MiracleId).Done(delegate {
                        Run.After(ParameterHolder._.GUIMovementDuration, delegate {
                            MiraclesManager._.Hide();
                            def.Resolve();
                        });
                    });
                });
            }
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // The miracle id appears as its raw integer after the localized faction name.
            return string.Format(ScriptLocalization.Get("DisplayClaimedMiracleCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.MiracleId);
        }

        private Guid PlayerId { get; set; }

        private int MiracleId { get; set; }

        public Promise<System.Exception> Execute()
        {
            Deferred<System.Exception> def = new Deferred<System.Exception>();
            try
            {
                this.DoExecute(def);
            }
            catch (System.Exception exception)
            {
                def.Reject(exception);
            }
            return def.Promise();
        }
    }
}
