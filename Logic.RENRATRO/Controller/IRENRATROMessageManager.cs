using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.Logic.Base.garvoVoMessaging.Messages;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;

namespace garvoVo.Logic.RENRATRO.Controller
{
    /// <summary>
    /// Where the game logic sends what happens (Display...) and the decisions it needs (Interaction...);
    /// the client shows each through the command of the same name.
    /// </summary>
    public interface IRENRATROMessageManager : IMessageManagerBase
    {
        void DisplayActionEnded(Guid playerId);
        void DisplayAddActionTypeTrigger(Guid playerId, ActionType actionType, RENRATROActionBase newAction);
        void DisplayAddIncomeAction(Guid playerId, RENRATROActionBase newAction);
        void DisplayAddPlayerAction(Guid playerId, RENRATROActionBase newAction);
        void DisplayAddSpecialAbility(Guid playerId, SpecialAbility newAbility);
        void DisplayBlockPowerAction(Guid playerId, int actionIndex);
        void DisplayBoatUpgraded(Guid playerId, int newBoatLevel);
        void DisplayBridgePlaced(Guid playerId, int fromFieldId, int toFieldId);
        void DisplayChangeCityCost(Guid playerId, int newCost);
        void DisplayCityBonusSelected(Guid playerId, int selectedCityBonus);
        void DisplayClaimedMiracle(Guid playerId, int miracleId);
        void DisplayCoinBonusScrolls(List<int> coinbonusscrolls);
        void DisplayCompleteChooseBoolean(bool boolean, Guid playerId);
        void DisplayCompleteChooseColor(FieldColor fieldColor, Guid playerId);
        void DisplayCompleteChooseFaction(FactionType factionType, Guid playerId);
        void DisplayCompleteChooseInteger(int id, Guid playerId);
        void DisplayCompleteChooseInteger2(int chosenInteger1, int chosenInteger2, Guid playerId);
        void DisplayCompleteChooseRessource(RessourceType chosenRessource, Guid playerId);
        void DisplayDoubleAction(Guid playerId);
        void DisplayDraw(List<Guid> scoreorder);
        void DisplayEarnNewManaToken(Guid playerId, int amount);
        void DisplayEarnRessourcePerRessource(Guid playerId, int multiplicator, RessourceType fromRessource, Dictionary<RessourceType, int> ressourceDict);
        void DisplayEarnScore(Guid playerId, int amount, IncomeSource source);
        void DisplayEarnScorePerRessource(Guid playerId, RessourceType ressourceType, int earnedscore);
        void DisplayEarnStartPlayerToken(Guid playerId);
        void DisplayEndTurn(Guid playerId);
        void DisplayExchangeAction(Guid playerId, int actionIndex);
        void DisplayFactionAction(Guid playerId, int actionIndex);
        void DisplayFactionSelected(Guid playerId, FactionType factionType);
        void DisplayHomeColorChanged(Guid playerId, FieldColor newColor);
        void DisplayNewBuildSpecialAbility(Guid playerId, FieldColor newColor);
        void DisplayNewRound();
        void DisplayNewTeleportCost(Guid playerId, Dictionary<RessourceType, int> teleportCost);
        void DisplayNewTeleportRange(Guid playerId, int teleportRange);
        void DisplayPass(Guid playerId);
        void DisplayPayedRessources(Guid playerId, Dictionary<RessourceType, int> paymentDict);
        void DisplayPayedScore(Guid playerId, int scoreCost);
        void DisplayPlaceBuilding(Guid playerId, int fieldId, BuildingType buildingType);
        void DisplayPlacePriest(Guid playerId);
        void DisplayPlayerChoseFaction(Guid playerId, FactionType factionType);
        void DisplayPowerAction(Guid playerId, int actionIndex);
        void DisplayPriestPlaced(Guid playerId, RessourceType cult, int cultIndex);
        void DisplayReadyToPlay(Guid gameid);
        void DisplayReloadGame(object game, bool isLocal);
        void DisplayReloadGameV2(object game, bool isLocal);
        void DisplayRemoveActionTypeTrigger(Guid playerId, ActionType actionType, List<RENRATROActionBase> actionstoremove);
        void DisplayReplayGame(GameReplayData data);
        void DisplayRessourceEarned(Guid playerId, Dictionary<RessourceType, int> earnedRessources, IncomeSource source);
        void DisplayScoreForRessource(Guid playerId, RessourceType ressourceType, int requiredAmout, int scoreperamount, int gainedscore);
        void DisplayScrollReturned(Guid playerId, int scrollIndex);
        void DisplayScrollTaken(Guid playerId, int scrollIndex);
        void DisplaySetPowerPreferences(Guid playerId, int maxpower, bool acolytes, bool cultists, bool manualpower, bool blockair, bool blockfire, bool blockearth, bool blockwater);
        void DisplayShovelUpgraded(Guid playerId, int newShovelCost);
        void DisplaySpecialAction(Guid playerId, int actionIndex);
        void DisplaySpendPriest(Guid playerId);
        void DisplayStartGame(bool local, GameType gameType, Guid[] aiplayers, List<PlayerIdNamePic> playerIdNamePics, Guid[] localplayers, Guid gameid, int turntimeminutes, IAdditionalGameData additionalGameData);
        void DisplayTerraform(Guid playerId);
        void DisplayTerraformField(int fieldId, FieldColor newColor);
        void DisplayUpgradeBuilding(Guid playerId, BuildingType buildingType);
        void DisplayUpgradeShip(Guid playerId);
        void DisplayUpgradeShovel(Guid playerId);
        void DisplayVictory(List<Guid> scoreorder);
        void DisplayVulcanColorChosen(FieldColor chosenColor);
        void InteractionChooseFaction(Guid playerId);
        void InteractionChooseNewHomeColor(Guid playerId);
        void InteractionChooseNewPlacementSpecialAbility(Guid playerId);
        void InteractionChooseTerraformColor(Guid playerId, int fieldid, int freeshovels, bool endOfRound);
        void InteractionChooseTerraformField(Guid playerId, bool endOfRound);
        void InteractionChooseVulcanColor(Guid playerId);
        void InteractionChoseBuildingToUpgrade(Guid playerId, BuildingType fromBuilding, BuildingType toBuilding);
        void InteractionChoseCityBonus(Guid playerId);
        void InteractionChoseMiracle(Guid playerId);
        void InteractionEarnChosenCult(Guid playerId, int amount);
        void InteractionExchangeScroll(Guid playerId);
        void InteractionMermaidCityConnectionAction(Guid activeplayerId);
        void InteractionOptional(Guid playerId, string locaString, int locaValue);
        void InteractionPayChosenCult(Guid playerId);
        void InteractionPlaceBridge(Guid playerId);
        void InteractionPlaceHouseFreely(Guid playerId);
        void InteractionPlacePriestForCult(Guid playerId);
        void InteractionPlayerTurn(Guid playerId, bool noanimation, bool nosaving);
        void InteractionRiverwalkerPlaceHouse(Guid playerId);
        void InteractionSpendPriestForCult(Guid playerId);
        void InteractionTeleport(Guid playerId);
    }
}
