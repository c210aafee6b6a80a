/*
 * Carries one player's power preferences, a maximum plus eight flags, and forwards them unchanged
 * to GameLogicController.RequestSetPowerPreferences on the current game. Execute resolves right
 * after that request returns, and any exception thrown on the way rejects the promise instead.
 * MessageAsString gives an empty string, so this command has no log text.
 */
using System;
using garvoVo.Logic.RENRATRO.Controller;

namespace Assets.Scripts.Commands
{
	public class DisplaySetPowerPreferencesCommand : ICommand
	{
		/// <summary>
		/// The block flags arrive in the order air, fire, earth, water. DoExecute passes them on in
		/// that same order, even though the assignments below list earth before fire.
		/// </summary>
		public DisplaySetPowerPreferencesCommand (Guid playerId, int maxpower, bool acolytes, bool cultists, bool manualpower, bool blockair, bool blockfire, bool blockearth, bool blockwater)
		{
			PlayerId = playerId;
			MaxPower = maxpower;
			Acolytes = acolytes;
			Cultists = cultists;
			ManualPower = manualpower;
			BlockAir = blockair;
			BlockEarth = blockearth;
			BlockFire = blockfire;
			BlockWater = blockwater;
		}
	
	    private Guid PlayerId { get; set; }

        private int MaxPower { get; set; }

        private bool Acolytes { get; set; }

        private bool Cultists { get; set; }

        private bool ManualPower { get; set; }

        private bool BlockAir { get; set; }

        private bool BlockFire { get; set; }

        private bool BlockEarth { get; set; }

        private bool BlockWater { get; set; }
	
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
			GameLogicController.RequestSetPowerPreferences (GameHolder._.GetCurrentGameData().Data, PlayerId, MaxPower, Acolytes, Cultists, ManualPower, BlockAir, BlockFire, BlockEarth, BlockWater, MessageManager._);
		    def.Resolve();
		}

		public string MessageAsString()
		{
		    return string.Empty;
		}
	}
}
