/*
 * Holds the chosen Vulcan colour for this command. Execute resolves its promise at once, any
 * exception rejects it, and MessageAsString returns an empty string.
 */
using garvoVo.Logic.RENRATRO.Model.Map;

namespace Assets.Scripts.Commands
{
    public class DisplayVulcanColorChosenCommand : ICommand
	{
		public DisplayVulcanColorChosenCommand (FieldColor chosenColor)
		{
			ChosenColor = chosenColor;
		}
	
	    private FieldColor ChosenColor { get; set; }
	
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
		    def.Resolve();
		}

		public string MessageAsString()
		{
		    return string.Empty;
		}
	}
}
