/*
 * Shows the end screen for the current game: scores are initialised from its data, the end game
 * display is opened and the Exit transition is started. When there is no current game data nothing
 * is shown, yet the promise still resolves.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Commands
{
    public class DisplayVictoryCommand : ICommand
	{
		public DisplayVictoryCommand (List<Guid> scoreorder)
		{
			Scoreorder = scoreorder;
		}
	
	    private List<Guid> Scoreorder { get; set; }
	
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
			if (GameHolder._.GetCurrentGameData () != null) {
				ScoresManager.Instance.Init(GameHolder._.GetCurrentGameData().Data, true);
				MainGameScreenManager._.DisplayEndGame ();
				MainGameScreenManager._.MenuTweener.StartTransition("Exit");
			}
		    def.Resolve();
		}

        public string MessageAsString()
        {
            return string.Empty;
        }
	}
}
