/*
 * Asks the game logic to end the turn of one player, identified by Guid, and builds a localized
 * log line naming that player's faction. Execute returns a promise that resolves once
 * RequestEndTurn returns. Any exception thrown synchronously on the way rejects the promise
 * instead.
 */
using System;
using garvoVo.Logic.RENRATRO.Controller;

namespace Assets.Scripts.Commands
{
    public class DisplayEndTurnCommand : ICommand
	{
		public DisplayEndTurnCommand (Guid playerId)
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
			GameLogicController.RequestEndTurn (GameHolder.Instance.GetCurrentGameData().Data, PlayerId, MessageManager.Instance);
		    def.Resolve();
		}

		public string MessageAsString()
		{
            var currentGame = GameHolder._.GetCurrentGameData().Data;
            return string.Format(I2.Loc.ScriptLocalization.Get("DisplayEndTurnCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + currentGame.Players[this.PlayerId].Faction.ToString()));
		}
	}
}
