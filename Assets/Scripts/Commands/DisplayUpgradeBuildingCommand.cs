/*
 * Shows and requests a building upgrade for one player. DoExecute first advances the tutorial when
 * it stands at step 213. It then highlights the income source matching the target building type,
 * calls RequestUpgradeBuilding on the current game, and resolves. Any synchronous exception
 * rejects the promise instead. The log line names the player's faction and the BuildingType.
 */
using System;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;

namespace Assets.Scripts.Commands
{
    public class DisplayUpgradeBuildingCommand : ICommand
	{
		public DisplayUpgradeBuildingCommand (Guid playerId, BuildingType buildingType)
		{
			PlayerId = playerId;
			BuildingType = buildingType;
		}
	
	    private Guid PlayerId { get; set; }

        private BuildingType BuildingType { get; set; }
	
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
            if (MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep == 213)
            {
                MainGameScreenManager._.AdvanceTutorial();
            }

		    // Only TradeHouse, Temple, Castle and Sanctuary have an income source to highlight.
		    // Any other building type skips the highlight but still reaches the upgrade request
		    // below.
		    switch (BuildingType)
		    {
                case BuildingType.TradeHouse: PlayerInfosManager._.GetPlayerInfo(this.PlayerId).ShowSource(IncomeSource.TradeHouseLevel, this.PlayerId);
                    break;
                case BuildingType.Temple: PlayerInfosManager._.GetPlayerInfo(this.PlayerId).ShowSource(IncomeSource.TempleLevel, this.PlayerId);
                    break;
                case BuildingType.Castle: PlayerInfosManager._.GetPlayerInfo(this.PlayerId).ShowSource(IncomeSource.CastleLevel, this.PlayerId);
                    break;
                case BuildingType.Sanctuary: PlayerInfosManager._.GetPlayerInfo(this.PlayerId).ShowSource(IncomeSource.SanctuaryLevel, this.PlayerId);
                    break;

		    }
			GameLogicController.RequestUpgradeBuilding (GameHolder.Instance.GetCurrentGameData().Data, PlayerId, BuildingType, MessageManager.Instance);
			def.Resolve();
		}

		public string MessageAsString()
		{
            var currentGame = GameHolder._.GetCurrentGameData().Data;
		    // The faction name goes through the localization lookup, while BuildingType is
		    // inserted as its raw enum name.
		    return string.Format(I2.Loc.ScriptLocalization.Get("DisplayUpgradeBuildingCommand"), I2.Loc.ScriptLocalization.Get("FactionName" + currentGame.Players[this.PlayerId].Faction.ToString()), BuildingType.ToString());
		}
	}
}
