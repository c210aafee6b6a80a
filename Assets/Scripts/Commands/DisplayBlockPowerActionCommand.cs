/*
 * Blocks one of a player's power actions. It first shows that source in the player's info panel
 * and then asks the game logic controller to apply the block to the current game. Both calls are
 * synchronous, so the promise resolves once they return, and an exception from either one rejects
 * it through Execute. MessageAsString builds a localized line from the player's faction name and
 * the action index.
 */
namespace Assets.Scripts.Commands
{
    using garvoVo.Logic.RENRATRO.Controller;
    using garvoVo.Logic.RENRATRO.Model;
    using garvoVo.Logic.RENRATRO.Model.Actions;
    using I2.Loc;
    using Promises;
    using System;

    public class DisplayBlockPowerActionCommand : ICommand
    {
        public DisplayBlockPowerActionCommand(Guid playerId, int actionIndex)
        {
            this.PlayerId = playerId;
            this.ActionIndex = actionIndex;
        }

        private void DoExecute(Deferred<System.Exception> def)
        {
            // The income source is found by enum arithmetic. ActionIndex 0 gives PowerAction1, and
            // ActionIndex 2 gives the value of PowerAction1 plus 2. The panel is updated before
            // the logic request runs.
            PlayerInfosManager._.GetPlayerInfo(this.PlayerId).ShowSource(IncomeSource.PowerAction1 + this.ActionIndex, this.PlayerId);
            GameLogicController.RequestBlockPowerAction(GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data, this.PlayerId, this.ActionIndex, MessageManager.Instance);
            def.Resolve();
        }

        public string MessageAsString()
        {
            Game game = GameHolderBase<Game, Player, Statistics>._.GetCurrentGameData().Data;
            // The faction name is localized from the key "FactionName" followed by the enum's
            // ToString text. The raw ActionIndex fills the second placeholder.
            return string.Format(I2.Loc.ScriptLocalization.Get("DisplayPowerActionCommand"), ScriptLocalization.Get("FactionName" + game.Players[this.PlayerId].Faction.ToString()), this.ActionIndex);
        }

        private Guid PlayerId { get; set; }

        private int ActionIndex { get; set; }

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
