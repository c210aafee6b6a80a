/*
 * Upgrades a player's shovel. The shovel level income source is first highlighted in that player's
 * info panel, then RequestUpgradeShovel runs on the current game and the promise resolves. Any
 * exception thrown synchronously rejects it instead. The log line names the player's localized
 * faction.
 */
using System;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model.Actions;

namespace Assets.Scripts.Commands
{
    public class DisplayUpgradeShovelCommand : ICommand
	{
		public DisplayUpgradeShovelCommand (Guid playerId)
		{
			PlayerId = playerId;
		}
	
	    private Guid PlayerId { get; set; }
	
	    public Promises.Promise<System.Exception> Execute()
	    {
	        var def = new Promises.Deferred<System.Exception>();
	        try
	        {
                this.DoExecute(def);
            }
	        catch (System.Exception e)
	        {
	            def.Reject(e);
	        }
	        return def.Promise();
	    }
		
		private void DoExecute (Promises.Deferred<System.Exception> def)
		{
		    PlayerInfosManager._.GetPlayerInfo(this.PlayerId).ShowSource(IncomeSource.ShovelLevel, this.PlayerId);
			GameLogicController.RequestUpgradeShovel (GameHolder.Instance.GetCurrentGameData().Data, PlayerId, MessageManager.Instance);
		    def.Resolve();
		}

		public string MessageAsString()
		{
            var currentGame = GameHolder._.GetCurrentGameData().Data;
		    return string.Format(I2.Loc.ScriptLocalization.Get("DisplayUpgradeShovelCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + currentGame.Players[this.PlayerId].Faction.ToString()));
		}
	}
}
