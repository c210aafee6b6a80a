/*
 * Refreshes the round scrolls display when a player takes a scroll. For a player not in
 * LocalPlayers, it also highlights the taken scroll before settling. A local player's choice
 * resolves straight after the refresh, and MessageAsString reports the faction and scroll index.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;

namespace Assets.Scripts.Commands
{

    /// <summary>
    /// Definition of display taken of scroll
    /// </summary>
    public class DisplayScrollTakenCommand : ICommand
    {
        public DisplayScrollTakenCommand(Guid playerId, int scrollIndex)
        {
            this.PlayerId = playerId;
            this.ScrollIndex = scrollIndex;
        }

        private Guid PlayerId { get; set; }

        private int ScrollIndex { get; set; }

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
            var game = GameHolder._.GetCurrentGameData().Data;

            // The scrolls view is reinitialised from the current game data on both paths, before
            // the local-player check.
            RoundScrollsManager._.Init(game, null, string.Empty, true, -1);
            
            if (GameHolder._.GetCurrentGameData().LocalPlayers.Contains(this.PlayerId))
            {
                // No highlight or delay here; the promise settles right after the refresh.
                def.Resolve();
            }
            else
            {

                // Other players: wait 1.3 GUIMovementDuration (1.3 for 1), highlight the scroll,
                // wait one more duration, then resolve.
                Run.After(
                    ParameterHolder._.GUIMovementDuration * 1.3f,
                    () => RoundScrollsManager._.HighlightScroll(this.ScrollIndex).Done(
                        () => Run.After(ParameterHolder._.GUIMovementDuration, () => def.Resolve())));
            }
            
        }

        public string MessageAsString()
        {
            var game = GameHolder._.GetCurrentGameData().Data;
            return string.Format(
                ScriptLocalization.Get("DisplayScrollTakenCommand"),
                ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction),
                this.ScrollIndex);
        }

    }

}
