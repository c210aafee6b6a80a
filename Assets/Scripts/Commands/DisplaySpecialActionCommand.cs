/*
 * Forwards a player's special action to the game logic and resolves as soon as that request
 * returns. Unlike the power-action commands, it shows no HUD source first, and MessageAsString
 * returns an empty string, so the command adds no text.
 */
using System;
using Promises;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Commands
{
    /// <summary>
    /// Command for display use of special action
    /// </summary>
    public class DisplaySpecialActionCommand : ICommand
    {
        public DisplaySpecialActionCommand(Guid playerId, int actionIndex)
        {
            this.PlayerId = playerId;
            this.ActionIndex = actionIndex;
        }

        private Guid PlayerId { get; set; }

        private int ActionIndex { get; set; }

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
            // The current game data, player id, action index and MessageManager.Instance are
            // passed through unchanged.
            GameLogicController.RequestSpecialAction(
                GameHolder.Instance.GetCurrentGameData().Data,
                PlayerId,
                this.ActionIndex,
                MessageManager.Instance);

            def.Resolve();
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

    }

}
