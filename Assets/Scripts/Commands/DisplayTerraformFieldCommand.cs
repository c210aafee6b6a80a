/*
 * Recolours one map field on screen. DoExecute does not resolve the deferred itself but hands it
 * to MapGOManager.ChangeFieldColor, so when the promise settles depends on that call.
 */
using garvoVo.Logic.RENRATRO.Model.Map;

namespace Assets.Scripts.Commands
{
	public class DisplayTerraformFieldCommand : ICommand
	{
		public DisplayTerraformFieldCommand (int fieldId, FieldColor newColor)
		{
			FieldId = fieldId;
			NewColor = newColor;
		}
	
	    private int FieldId { get; set; }

        private FieldColor NewColor { get; set; }
	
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
			MapGOManager._.ChangeFieldColor (FieldId, NewColor, def);
		}

		public string MessageAsString()
		{
            var currentGame = GameHolder._.GetCurrentGameData().Data;
            // Coordinates are shown counting from one: a field at X 0, Y 4 prints as 1/5.
            var fieldCoordinateDisplay = (currentGame.Map.FieldsAsList[FieldId].XCoordinate + 1) +
			    "/" + (currentGame.Map.FieldsAsList[FieldId].YCoordinate + 1);
            return string.Format(I2.Loc.ScriptLocalization.Get("DisplayTerraformFieldCommand"), fieldCoordinateDisplay, I2.Loc.ScriptLocalization.Get("FieldColor_" + NewColor));
		}
	}
}
