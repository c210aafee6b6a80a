using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>Takes the logic's messages and shows nothing: replays, reloads and AI simulations run the logic through it.</summary>
    public class RENRATRODummyMessageManager : IRENRATROMessageManager
    {
        public void DisplayActionEnded(Guid playerId) { }
        public void DisplayAddActionTypeTrigger(Guid playerId, ActionType actionType, RENRATROActionBase newAction) { }
        public void DisplayAddIncomeAction(Guid playerId, RENRATROActionBase newAction) { }
        public void DisplayAddPlayerAction(Guid playerId, RENRATROActionBase newAction) { }
        public void DisplayAddSpecialAbility(Guid playerId, SpecialAbility newAbility) { }
        public void DisplayBlockPowerAction(Guid playerId, int actionIndex) { }
        public void DisplayBoatUpgraded(Guid playerId, int newBoatLevel) { }
        public void DisplayBridgePlaced(Guid playerId, int fromFieldId, int toFieldId) { }
        public void DisplayChangeCityCost(Guid playerId, int newCost) { }
        public void DisplayCityBonusSelected(Guid playerId, int selectedCityBonus) { }
        public void DisplayClaimedMiracle(Guid playerId, int miracleId) { }
        public void DisplayCoinBonusScrolls(List<int> coinbonusscrolls) { }
        public void DisplayCompleteChooseBoolean(bool boolean, Guid playerId) { }
        public void DisplayCompleteChooseColor(FieldColor fieldColor, Guid playerId) { }
        public void DisplayCompleteChooseFaction(FactionType factionType, Guid playerId) { }
        public void DisplayCompleteChooseInteger(int id, Guid playerId) { }
        public void DisplayCompleteChooseInteger2(int chosenInteger1, int chosenInteger2, Guid playerId) { }
        public void DisplayCompleteChooseRessource(RessourceType chosenRessource, Guid playerId) { }
        public void DisplayDoubleAction(Guid playerId) { }
        public void DisplayDraw(List<Guid> scoreorder) { }
        public void DisplayEarnNewManaToken(Guid playerId, int amount) { }
        public void DisplayEarnRessourcePerRessource(Guid playerId, int multiplicator, RessourceType fromRessource, Dictionary<RessourceType, int> ressourceDict) { }
        public void DisplayEarnScore(Guid playerId, int amount, IncomeSource source) { }
        public void DisplayEarnScorePerRessource(Guid playerId, RessourceType ressourceType, int earnedscore) { }
        public void DisplayEarnStartPlayerToken(Guid playerId) { }
        public void DisplayEndTurn(Guid playerId) { }
        public void DisplayExchangeAction(Guid playerId, int actionIndex) { }
        public void DisplayFactionAction(Guid playerId, int actionIndex) { }
        public void DisplayFactionSelected(Guid playerId, FactionType factionType) { }
        public void DisplayHomeColorChanged(Guid playerId, FieldColor newColor) { }
        public void DisplayNewBuildSpecialAbility(Guid playerId, FieldColor newColor) { }
        public void DisplayNewRound() { }
        public void DisplayNewTeleportCost(Guid playerId, Dictionary<RessourceType, int> teleportCost) { }
        public void DisplayNewTeleportRange(Guid playerId, int teleportRange) { }
        public void DisplayPass(Guid playerId) { }
        public void DisplayPayedRessources(Guid playerId, Dictionary<RessourceType, int> paymentDict) { }
        public void DisplayPayedScore(Guid playerId, int scoreCost) { }
        public void DisplayPlaceBuilding(Guid playerId, int fieldId, BuildingType buildingType) { }
        public void DisplayPlacePriest(Guid playerId) { }
        public void DisplayPlayerChoseFaction(Guid playerId, FactionType factionType) { }
        public void DisplayPowerAction(Guid playerId, int actionIndex) { }
        public void DisplayPriestPlaced(Guid playerId, RessourceType cult, int cultIndex) { }
        public void DisplayReadyToPlay(Guid gameid) { }
        public void DisplayReloadGame(object game, bool isLocal) { }
        public void DisplayReloadGameV2(object game, bool isLocal) { }
        public void DisplayRemoveActionTypeTrigger(Guid playerId, ActionType actionType, List<RENRATROActionBase> actionstoremove) { }
        public void DisplayReplayGame(GameReplayData data) { }
        public void DisplayRessourceEarned(Guid playerId, Dictionary<RessourceType, int> earnedRessources, IncomeSource source) { }
        public void DisplayScoreForRessource(Guid playerId, RessourceType ressourceType, int requiredAmout, int scoreperamount, int gainedscore) { }
        public void DisplayScrollReturned(Guid playerId, int scrollIndex) { }
        public void DisplayScrollTaken(Guid playerId, int scrollIndex) { }
        public void DisplaySetPowerPreferences(Guid playerId, int maxpower, bool acolytes, bool cultists, bool manualpower, bool blockair, bool blockfire, bool blockearth, bool blockwater) { }
        public void DisplayShovelUpgraded(Guid playerId, int newShovelCost) { }
        public void DisplaySpecialAction(Guid playerId, int actionIndex) { }
        public void DisplaySpendPriest(Guid playerId) { }
        public void DisplayStartGame(bool local, GameType gameType, Guid[] aiplayers, List<PlayerIdNamePic> playerIdNamePics, Guid[] localplayers, Guid gameid, int turntimeminutes, IAdditionalGameData additionalGameData) { }
        public void DisplayTerraform(Guid playerId) { }
        public void DisplayTerraformField(int fieldId, FieldColor newColor) { }
        public void DisplayUpgradeBuilding(Guid playerId, BuildingType buildingType) { }
        public void DisplayUpgradeShip(Guid playerId) { }
        public void DisplayUpgradeShovel(Guid playerId) { }
        public void DisplayVictory(List<Guid> scoreorder) { }
        public void DisplayVulcanColorChosen(FieldColor chosenColor) { }
        public void InteractionChooseFaction(Guid playerId) { }
        public void InteractionChooseNewHomeColor(Guid playerId) { }
        public void InteractionChooseNewPlacementSpecialAbility(Guid playerId) { }
        public void InteractionChooseTerraformColor(Guid playerId, int fieldid, int freeshovels, bool endOfRound) { }
        public void InteractionChooseTerraformField(Guid playerId, bool endOfRound) { }
        public void InteractionChooseVulcanColor(Guid playerId) { }
        public void InteractionChoseBuildingToUpgrade(Guid playerId, BuildingType fromBuilding, BuildingType toBuilding) { }
        public void InteractionChoseCityBonus(Guid playerId) { }
        public void InteractionChoseMiracle(Guid playerId) { }
        public void InteractionEarnChosenCult(Guid playerId, int amount) { }
        public void InteractionExchangeScroll(Guid playerId) { }
        public void InteractionMermaidCityConnectionAction(Guid activeplayerId) { }
        public void InteractionOptional(Guid playerId, string locaString, int locaValue) { }
        public void InteractionPayChosenCult(Guid playerId) { }
        public void InteractionPlaceBridge(Guid playerId) { }
        public void InteractionPlaceHouseFreely(Guid playerId) { }
        public void InteractionPlacePriestForCult(Guid playerId) { }
        public void InteractionPlayerTurn(Guid playerId, bool noanimation, bool nosaving) { }
        public void InteractionRiverwalkerPlaceHouse(Guid playerId) { }
        public void InteractionSpendPriestForCult(Guid playerId) { }
        public void InteractionTeleport(Guid playerId) { }
    }
}
