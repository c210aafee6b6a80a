/*
 * Highlights a list of round scroll coin bonuses and resolves when the highlight promise from the
 * scrolls manager is done. Execute therefore returns a pending promise that later commands can
 * wait on. The list is stored as given, and no message text is produced.
 */
namespace Assets.Scripts.Commands
{
    using Promises;
    using System;
    using System.Collections.Generic;

    public class DisplayCoinBonusScrollsCommand : ICommand
    {
        public DisplayCoinBonusScrollsCommand(List<int> coinbonusscrolls)
        {
            this.Coinbonusscrolls = coinbonusscrolls;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // Resolving inside Done ties the end of this command to the end of the highlight. An
            // exception thrown later in the callback is outside Execute's try block.
            RoundScrollsManager._.HighlightCoins(Coinbonusscrolls).Done(delegate {
                def.Resolve();
            });
        }

        public string MessageAsString()
        {
            return string.Empty;
        }

        private List<int> Coinbonusscrolls { get; set; }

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
