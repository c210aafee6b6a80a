/*
 * Plays the new-round display by hiding the round scrolls and reordering the player infos. The
 * promise resolves only when the round overlay animation on the current game reports Done, not
 * when DoExecute returns.
 */
namespace Assets.Scripts.Commands
{
    public class DisplayNewRoundCommand : ICommand
	{
		public DisplayNewRoundCommand ()
		{
		}
	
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
			RoundScrollsManager._.Hide (true);
			PlayerInfosManager._.Reorder ();

			RENRATRORoundOverlayManager._.DoAnimation (GameHolder._.GetCurrentGameData().Data).Done(() =>
			{
			    def.Resolve();
			});
		}

		public string MessageAsString()
		{
			// RoundIndex counts from zero, so index 0 prints as 1/6.
			return "============ " + (GameHolder._.GetCurrentGameData().Data.RoundIndex+1) + "/6 ============";
		}
	}
}
