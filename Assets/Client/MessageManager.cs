using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _GarvoVoLibs;
using Assets.Scripts.Bridges;
using Assets.Scripts.Commands;
using Assets.Scripts.Commands.Display;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Map;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using Assets.Scripts.RENRATROSpecific;
using Assets.Scripts.RENRATROHubs;
using Promises;

/// <summary>
/// The command hub. The game logic and the screens queue commands here (Display... shows or applies what happened,
/// Interaction... asks a player, Request... sends a player's move); Update runs them one at a time, each after the
/// previous one's promise settled, and writes each command's line to the game log. Queueing is thread-safe (the AI
/// decides on worker threads); commands run on the frame loop.
/// </summary>
public class MessageManager : zfMonoBehaviourSingleton<MessageManager>, IRENRATROMessageManager
{
    private readonly LinkedList<ICommand> queue = new LinkedList<ICommand>();
    private ICommand running;
    private Func<bool> advanceReplay;

    /// <summary>A request command executing on the frame loop: the move it hands on keeps the request's place (the queue's head).</summary>
    [ThreadStatic] private static bool requesting;
    private LinkedListNode<ICommand> requested;

    /// <summary>The game server's game hub (online games, chat, archive); stubs/Server's stand-in.</summary>
    public static RENRATROGameHub GameHub { get; } = new RENRATROGameHub();

    /// <summary>Moves of this device's players waiting to be sent to the server (online games).</summary>
    public List<garvoVoMessageBase> QueuedServerMessages { get; } = new List<garvoVoMessageBase>();

    /// <summary>The logic assembly, which holds the embedded maps.</summary>
    public Assembly GameAssembly
    {
        get { return typeof(MapReader).Assembly; }
    }

    private void Enqueue(ICommand command)
    {
        lock (queue)
        {
            if (requesting)
            {
                requested = requested == null ? queue.AddFirst(command) : queue.AddAfter(requested, command);
            }
            else
            {
                queue.AddLast(command);
            }
        }
    }

    public bool AreQueuesEmpty()
    {
        lock (queue)
        {
            return running == null && queue.Count == 0;
        }
    }

    public IEnumerable<ICommand> GetQueuedDisplays()
    {
        lock (queue)
        {
            return queue.ToList();
        }
    }

    /// <summary>Asks again: the interaction runs next (after the player cancelled a choice).</summary>
    public void TryInteraction(ICommand interaction)
    {
        lock (queue)
        {
            queue.AddFirst(interaction);
        }
    }

    /// <summary>Drops every queued command and the replay being shown (leaving a game).</summary>
    public void EmptyQueues()
    {
        ClearQueues();
        advanceReplay = null;
    }

    /// <summary>Drops every queued command (e.g. before the game is put back to its last state).</summary>
    public void ClearQueues()
    {
        lock (queue)
        {
            queue.Clear();
            running = null;
        }
    }

    private void Update()
    {
        ICommand command = null;
        lock (queue)
        {
            if (running != null)
            {
                return;
            }
            if (queue.Count > 0)
            {
                command = running = queue.First.Value;
                queue.RemoveFirst();
            }
        }
        if (command == null)
        {
            // Idle: an online game's finished turn goes to the server; a replay that is playing shows its next move.
            OnlinePlayManagerBase<Game, Player, Statistics>.SendTurn();
            if (advanceReplay != null && ReplayManager.Instance != null && ReplayManager.Instance.Playing)
            {
                InteractionAdvanceReplay();
            }
            return;
        }
        try
        {
            string line = command.MessageAsString();
            if (!string.IsNullOrEmpty(line))
            {
                Db.Log(line);
            }
            requesting = command.GetType().Name.StartsWith("Request");
            requested = null;
            Promise<Exception> executed = command.Execute();
            requesting = false;
            executed.Done(e => Finished(command)).Fail(e =>
            {
                Db.LogException(command.GetType().Name + " failed", e);
                Finished(command);
            });
        }
        catch (Exception e)
        {
            requesting = false;
            Db.LogException(command.GetType().Name + " failed", e);
            Finished(command);
        }
    }

    private void Finished(ICommand command)
    {
        lock (queue)
        {
            if (running == command)
            {
                running = null;
            }
        }
    }

    public void DisplayActionEnded(Guid playerId) => Enqueue(new DisplayActionEndedCommand(playerId));
    public void DisplayAddActionTypeTrigger(Guid playerId, ActionType actionType, RENRATROActionBase newAction) => Enqueue(new DisplayAddActionTypeTriggerCommand(playerId, actionType, newAction));
    public void DisplayAddIncomeAction(Guid playerId, RENRATROActionBase newAction) => Enqueue(new DisplayAddIncomeActionCommand(playerId, newAction));
    public void DisplayAddPlayerAction(Guid playerId, RENRATROActionBase newAction) => Enqueue(new DisplayAddPlayerActionCommand(playerId, newAction));
    public void DisplayAddSpecialAbility(Guid playerId, SpecialAbility newAbility) => Enqueue(new DisplayAddSpecialAbilityCommand(playerId, newAbility));
    public void DisplayBlockPowerAction(Guid playerId, int actionIndex) => Enqueue(new DisplayBlockPowerActionCommand(playerId, actionIndex));
    public void DisplayBoatUpgraded(Guid playerId, int newBoatLevel) => Enqueue(new DisplayBoatUpgradedCommand(playerId, newBoatLevel));
    public void DisplayBridgePlaced(Guid playerId, int fromFieldId, int toFieldId) => Enqueue(new DisplayBridgePlacedCommand(playerId, fromFieldId, toFieldId));
    public void DisplayChangeCityCost(Guid playerId, int newCost) => Enqueue(new DisplayChangeCityCostCommand(playerId, newCost));
    public void DisplayCityBonusSelected(Guid playerId, int selectedCityBonus) => Enqueue(new DisplayCityBonusSelectedCommand(playerId, selectedCityBonus));
    public void DisplayClaimedMiracle(Guid playerId, int miracleId) => Enqueue(new DisplayClaimedMiracleCommand(playerId, miracleId));
    public void DisplayCoinBonusScrolls(List<int> coinbonusscrolls) => Enqueue(new DisplayCoinBonusScrollsCommand(coinbonusscrolls));
    public void DisplayCompleteChooseBoolean(bool boolean, Guid playerId) => FromAi(playerId, new RequestCompleteChooseBooleanSignal { Boolean = boolean }, () => Enqueue(new DisplayCompleteChooseBooleanCommand(boolean, playerId)));
    public void DisplayCompleteChooseBoolean(bool boolean, Guid playerId, bool fromServer) => DisplayCompleteChooseBoolean(boolean, playerId);
    public void DisplayCompleteChooseColor(FieldColor fieldColor, Guid playerId) => FromAi(playerId, new RequestCompleteChooseColorSignal { FieldColor = fieldColor }, () => Enqueue(new DisplayCompleteChooseColorCommand(fieldColor, playerId)));
    public void DisplayCompleteChooseColor(FieldColor fieldColor, Guid playerId, bool fromServer) => DisplayCompleteChooseColor(fieldColor, playerId);
    public void DisplayCompleteChooseFaction(FactionType factionType, Guid playerId) => FromAi(playerId, new RequestCompleteChooseFactionSignal { FactionType = factionType }, () => Enqueue(new DisplayCompleteChooseFactionCommand(factionType, playerId)));
    public void DisplayCompleteChooseFaction(FactionType factionType, Guid playerId, bool fromServer) => DisplayCompleteChooseFaction(factionType, playerId);
    public void DisplayCompleteChooseInteger(int id, Guid playerId) => FromAi(playerId, new RequestCompleteChooseIntegerSignal { Id = id }, () => Enqueue(new DisplayCompleteChooseIntegerCommand(id, playerId)));
    public void DisplayCompleteChooseInteger(int id, Guid playerId, bool fromServer) => DisplayCompleteChooseInteger(id, playerId);
    public void DisplayCompleteChooseInteger2(int chosenInteger1, int chosenInteger2, Guid playerId) => FromAi(playerId, new RequestCompleteChooseInteger2Signal { ChosenInteger1 = chosenInteger1, ChosenInteger2 = chosenInteger2 }, () => Enqueue(new DisplayCompleteChooseInteger2Command(chosenInteger1, chosenInteger2, playerId)));
    public void DisplayCompleteChooseInteger2(int chosenInteger1, int chosenInteger2, Guid playerId, bool fromServer) => DisplayCompleteChooseInteger2(chosenInteger1, chosenInteger2, playerId);
    public void DisplayCompleteChooseRessource(RessourceType chosenRessource, Guid playerId) => FromAi(playerId, new RequestCompleteChooseRessourceSignal { ChosenRessource = chosenRessource }, () => Enqueue(new DisplayCompleteChooseRessourceCommand(chosenRessource, playerId)));
    public void DisplayCompleteChooseRessource(RessourceType chosenRessource, Guid playerId, bool fromServer) => DisplayCompleteChooseRessource(chosenRessource, playerId);
    public void DisplayDoubleAction(Guid playerId) => Enqueue(new DisplayDoubleActionCommand(playerId));
    public void DisplayDraw(List<Guid> scoreorder) => Enqueue(new DisplayDrawCommand(scoreorder));
    public void DisplayEarnNewManaToken(Guid playerId, int amount) => Enqueue(new DisplayEarnNewManaTokenCommand(playerId, amount));
    public void DisplayEarnRessourcePerRessource(Guid playerId, int multiplicator, RessourceType fromRessource, Dictionary<RessourceType, int> ressourceDict) => Enqueue(new DisplayEarnRessourcePerRessourceCommand(playerId, multiplicator, fromRessource, ressourceDict));
    public void DisplayEarnScore(Guid playerId, int amount, IncomeSource source) => Enqueue(new DisplayEarnScoreCommand(playerId, amount, source));
    public void DisplayEarnScorePerRessource(Guid playerId, RessourceType ressourceType, int earnedscore) => Enqueue(new DisplayEarnScorePerRessourceCommand(playerId, ressourceType, earnedscore));
    public void DisplayEarnStartPlayerToken(Guid playerId) => Enqueue(new DisplayEarnStartPlayerTokenCommand(playerId));
    public void DisplayEndTurn(Guid playerId) => FromAi(playerId, new RequestEndTurnSignal(), () => Enqueue(new DisplayEndTurnCommand(playerId)));
    public void DisplayExchangeAction(Guid playerId, int actionIndex) => FromAi(playerId, new RequestExchangeActionSignal { ActionIndex = actionIndex }, () => Enqueue(new DisplayExchangeActionCommand(playerId, actionIndex)));
    public void DisplayExchangeAction(Guid playerId, int actionIndex, bool fromServer) => DisplayExchangeAction(playerId, actionIndex);
    public void DisplayFactionAction(Guid playerId, int actionIndex) => FromAi(playerId, new RequestFactionActionSignal { ActionIndex = actionIndex }, () => Enqueue(new DisplayFactionActionCommand(playerId, actionIndex)));
    public void DisplayFactionAction(Guid playerId, int actionIndex, bool fromServer) => DisplayFactionAction(playerId, actionIndex);
    public void DisplayFactionSelected(Guid playerId, FactionType factionType) => Enqueue(new DisplayFactionSelectedCommand(playerId, factionType));
    public void DisplayHomeColorChanged(Guid playerId, FieldColor newColor) => Enqueue(new DisplayHomeColorChangedCommand(playerId, newColor));
    public void DisplayNewBuildSpecialAbility(Guid playerId, FieldColor newColor) => Enqueue(new DisplayNewBuildSpecialAbilityCommand(playerId, newColor));
    public void DisplayNewRound() => Enqueue(new DisplayNewRoundCommand());
    public void DisplayNewTeleportCost(Guid playerId, Dictionary<RessourceType, int> teleportCost) => Enqueue(new DisplayNewTeleportCostCommand(playerId, teleportCost));
    public void DisplayNewTeleportRange(Guid playerId, int teleportRange) => Enqueue(new DisplayNewTeleportRangeCommand(playerId, teleportRange));
    public void DisplayPass(Guid playerId) => FromAi(playerId, new RequestPassSignal(), () => Enqueue(new DisplayPassCommand(playerId)));
    public void DisplayPass(Guid playerId, bool fromServer) => DisplayPass(playerId);
    public void DisplayPayedRessources(Guid playerId, Dictionary<RessourceType, int> paymentDict) => Enqueue(new DisplayPayedRessourcesCommand(playerId, paymentDict));
    public void DisplayPayedScore(Guid playerId, int scoreCost) => Enqueue(new DisplayPayedScoreCommand(playerId, scoreCost));
    public void DisplayPlaceBuilding(Guid playerId, int fieldId, BuildingType buildingType) => Enqueue(new DisplayPlaceBuildingCommand(playerId, fieldId, buildingType));
    public void DisplayPlacePriest(Guid playerId) => FromAi(playerId, new RequestPlacePriestSignal(), () => Enqueue(new DisplayPlacePriestCommand(playerId)));
    public void DisplayPlayerChoseFaction(Guid playerId, FactionType factionType) => Enqueue(new DisplayPlayerChoseFactionCommand(playerId, factionType));
    public void DisplayPowerAction(Guid playerId, int actionIndex) => FromAi(playerId, new RequestPowerActionSignal { ActionIndex = actionIndex }, () => Enqueue(new DisplayPowerActionCommand(playerId, actionIndex)));
    public void DisplayPriestPlaced(Guid playerId, RessourceType cult, int cultIndex) => Enqueue(new DisplayPriestPlacedCommand(playerId, cult, cultIndex));
    public void DisplayReadyToPlay(Guid gameid) => Enqueue(new DisplayReadyToPlayCommand(gameid));
    public void DisplayReloadGame(object game, bool isLocal) => Enqueue(new DisplayReloadGameCommand(game, isLocal));
    public void DisplayReloadGameV2(object game, bool isLocal) => Enqueue(new DisplayReloadGameV2Command(game, isLocal));
    public void DisplayRemoveActionTypeTrigger(Guid playerId, ActionType actionType, List<RENRATROActionBase> actionstoremove) => Enqueue(new DisplayRemoveActionTypeTriggerCommand(playerId, actionType, actionstoremove));
    public void DisplayReplayGame(GameReplayData data) => Enqueue(new DisplayReplayGameCommand(data));
    public void DisplayRessourceEarned(Guid playerId, Dictionary<RessourceType, int> earnedRessources, IncomeSource source) => Enqueue(new DisplayRessourceEarnedCommand(playerId, earnedRessources, source));
    public void DisplayScoreForRessource(Guid playerId, RessourceType ressourceType, int requiredAmout, int scoreperamount, int gainedscore) => Enqueue(new DisplayScoreForRessourceCommand(playerId, ressourceType, requiredAmout, scoreperamount, gainedscore));
    public void DisplayScrollReturned(Guid playerId, int scrollIndex) => Enqueue(new DisplayScrollReturnedCommand(playerId, scrollIndex));
    public void DisplayScrollTaken(Guid playerId, int scrollIndex) => Enqueue(new DisplayScrollTakenCommand(playerId, scrollIndex));
    public void DisplaySetPowerPreferences(Guid playerId, int maxpower, bool acolytes, bool cultists, bool manualpower, bool blockair, bool blockfire, bool blockearth, bool blockwater) => Enqueue(new DisplaySetPowerPreferencesCommand(playerId, maxpower, acolytes, cultists, manualpower, blockair, blockfire, blockearth, blockwater));
    public void DisplayShovelUpgraded(Guid playerId, int newShovelCost) => Enqueue(new DisplayShovelUpgradedCommand(playerId, newShovelCost));
    public void DisplaySpecialAction(Guid playerId, int actionIndex) => FromAi(playerId, new RequestSpecialActionSignal { ActionIndex = actionIndex }, () => Enqueue(new DisplaySpecialActionCommand(playerId, actionIndex)));
    public void DisplaySpendPriest(Guid playerId) => FromAi(playerId, new RequestSpendPriestSignal(), () => Enqueue(new DisplaySpendPriestCommand(playerId)));
    public void DisplayStartGame(bool local, GameType gameType, Guid[] aiplayers, List<PlayerIdNamePic> playerIdNamePics, Guid[] localplayers, Guid gameid, int turntimeminutes, IAdditionalGameData additionalGameData) => Enqueue(new DisplayStartGameCommand(local, gameType, aiplayers, playerIdNamePics, localplayers, gameid, turntimeminutes, additionalGameData));
    public void DisplayTerraform(Guid playerId) => FromAi(playerId, new RequestTerraformSignal(), () => Enqueue(new DisplayTerraformCommand(playerId)));
    public void DisplayTerraformField(int fieldId, FieldColor newColor) => Enqueue(new DisplayTerraformFieldCommand(fieldId, newColor));
    public void DisplayUpgradeBuilding(Guid playerId, BuildingType buildingType) => FromAi(playerId, new RequestUpgradeBuildingSignal { BuildingType = buildingType }, () => Enqueue(new DisplayUpgradeBuildingCommand(playerId, buildingType)));
    public void DisplayUpgradeShip(Guid playerId) => FromAi(playerId, new RequestUpgradeShipSignal(), () => Enqueue(new DisplayUpgradeShipCommand(playerId)));
    public void DisplayUpgradeShovel(Guid playerId) => FromAi(playerId, new RequestUpgradeShovelSignal(), () => Enqueue(new DisplayUpgradeShovelCommand(playerId)));
    public void DisplayVictory(List<Guid> scoreorder) => Enqueue(new DisplayVictoryCommand(scoreorder));
    public void DisplayVulcanColorChosen(FieldColor chosenColor) => Enqueue(new DisplayVulcanColorChosenCommand(chosenColor));
    public void InteractionChooseFaction(Guid playerId) => Enqueue(new InteractionChooseFactionCommand(playerId));
    public void InteractionChooseNewHomeColor(Guid playerId) => Enqueue(new InteractionChooseNewHomeColorCommand(playerId));
    public void InteractionChooseNewPlacementSpecialAbility(Guid playerId) => Enqueue(new InteractionChooseNewPlacementSpecialAbilityCommand(playerId));
    public void InteractionChooseTerraformColor(Guid playerId, int fieldid, int freeshovels, bool endOfRound) => Enqueue(new InteractionChooseTerraformColorCommand(playerId, fieldid, freeshovels, endOfRound));
    public void InteractionChooseTerraformField(Guid playerId, bool endOfRound) => Enqueue(new InteractionChooseTerraformFieldCommand(playerId, endOfRound));
    public void InteractionChooseVulcanColor(Guid playerId) => Enqueue(new InteractionChooseVulcanColorCommand(playerId));
    public void InteractionChoseBuildingToUpgrade(Guid playerId, BuildingType fromBuilding, BuildingType toBuilding) => Enqueue(new InteractionChoseBuildingToUpgradeCommand(playerId, fromBuilding, toBuilding));
    public void InteractionChoseCityBonus(Guid playerId) => Enqueue(new InteractionChoseCityBonusCommand(playerId));
    public void InteractionChoseMiracle(Guid playerId) => Enqueue(new InteractionChoseMiracleCommand(playerId));
    public void InteractionEarnChosenCult(Guid playerId, int amount) => Enqueue(new InteractionEarnChosenCultCommand(playerId, amount));
    public void InteractionExchangeScroll(Guid playerId) => Enqueue(new InteractionExchangeScrollCommand(playerId));
    public void InteractionMermaidCityConnectionAction(Guid activeplayerId) => Enqueue(new InteractionMermaidCityConnectionActionCommand(activeplayerId));
    public void InteractionOptional(Guid playerId, string locaString, int locaValue) => Enqueue(new InteractionOptionalCommand(playerId, locaString, locaValue));
    public void InteractionPayChosenCult(Guid playerId) => Enqueue(new InteractionPayChosenCultCommand(playerId));
    public void InteractionPlaceBridge(Guid playerId) => Enqueue(new InteractionPlaceBridgeCommand(playerId));
    public void InteractionPlaceHouseFreely(Guid playerId) => Enqueue(new InteractionPlaceHouseFreelyCommand(playerId));
    public void InteractionPlacePriestForCult(Guid playerId) => Enqueue(new InteractionPlacePriestForCultCommand(playerId));
    public void InteractionPlayerTurn(Guid playerId, bool noanimation = false, bool nosaving = false) => Enqueue(new InteractionPlayerTurnCommand(playerId, noanimation, nosaving));
    public void InteractionRiverwalkerPlaceHouse(Guid playerId) => Enqueue(new InteractionRiverwalkerPlaceHouseCommand(playerId));
    public void InteractionSpendPriestForCult(Guid playerId) => Enqueue(new InteractionSpendPriestForCultCommand(playerId));
    public void InteractionTeleport(Guid playerId) => Enqueue(new InteractionTeleportCommand(playerId));
    public void RequestChangeGame(Guid gameid) => Enqueue(new RequestChangeGameCommand(gameid));
    public void RequestCompleteChooseBoolean(bool boolean, Guid playerId) => Move(playerId, new RequestCompleteChooseBooleanCommand(boolean, playerId));
    public void RequestCompleteChooseColor(FieldColor fieldColor, Guid playerId) => Move(playerId, new RequestCompleteChooseColorCommand(fieldColor, playerId));
    public void RequestCompleteChooseFaction(FactionType factionType, Guid playerId) => Move(playerId, new RequestCompleteChooseFactionCommand(factionType, playerId));
    public void RequestCompleteChooseInteger(int id, Guid playerId) => Move(playerId, new RequestCompleteChooseIntegerCommand(id, playerId));
    public void RequestCompleteChooseInteger2(int chosenInteger1, int chosenInteger2, Guid playerId) => Move(playerId, new RequestCompleteChooseInteger2Command(chosenInteger1, chosenInteger2, playerId));
    public void RequestCompleteChooseRessource(RessourceType chosenRessource, Guid playerId) => Move(playerId, new RequestCompleteChooseRessourceCommand(chosenRessource, playerId));
    public void RequestExchangeAction(Guid playerId, int actionIndex) => Move(playerId, new RequestExchangeActionCommand(playerId, actionIndex));
    public void RequestFactionAction(Guid playerId, int actionIndex) => Move(playerId, new RequestFactionActionCommand(playerId, actionIndex));
    public void RequestPass(Guid playerId) => Move(playerId, new RequestPassCommand(playerId));

    // The moves without a request command of their own: sent as the command's moves are, then applied through the
    // Display command of the same move.
    public void RequestTerraform(Guid playerId) => Send(playerId, new RequestTerraformSignal(), () => DisplayTerraform(playerId));
    public void RequestUpgradeShip(Guid playerId) => Send(playerId, new RequestUpgradeShipSignal(), () => DisplayUpgradeShip(playerId));
    public void RequestUpgradeShovel(Guid playerId) => Send(playerId, new RequestUpgradeShovelSignal(), () => DisplayUpgradeShovel(playerId));
    public void RequestUpgradeBuilding(Guid playerId, BuildingType buildingType) => Send(playerId, new RequestUpgradeBuildingSignal { BuildingType = buildingType }, () => DisplayUpgradeBuilding(playerId, buildingType));
    public void RequestSpecialAction(Guid playerId, int actionIndex, bool fromServer) => Send(playerId, new RequestSpecialActionSignal { ActionIndex = actionIndex }, () => DisplaySpecialAction(playerId, actionIndex));
    public void RequestPlacePriest(Guid playerId) => Send(playerId, new RequestPlacePriestSignal(), () => DisplayPlacePriest(playerId));
    public void RequestSpendPriest(Guid playerId) => Send(playerId, new RequestSpendPriestSignal(), () => DisplaySpendPriest(playerId));
    public void RequestPowerAction(Guid playerId, int actionIndex) => Send(playerId, new RequestPowerActionSignal { ActionIndex = actionIndex }, () => DisplayPowerAction(playerId, actionIndex));
    public void RequestBlockPowerAction(Guid playerId, int actionIndex) => Send(playerId, new RequestBlockPowerActionSignal { ActionIndex = actionIndex }, () => DisplayBlockPowerAction(playerId, actionIndex));
    public void RequestEndTurn(Guid playerId) => Send(playerId, new RequestEndTurnSignal(), () => DisplayEndTurn(playerId));
    public void RequestSetPowerPreferences(Guid playerId, int maxpower, bool acolytes, bool cultists, bool manualpower, bool blockair, bool blockfire, bool blockearth, bool blockwater) =>
        Send(playerId, new RequestSetPowerPreferencesSignal { MaxPower = maxpower, Switches = new[] { acolytes, cultists, manualpower, blockair, blockfire, blockearth, blockwater } },
            () => DisplaySetPowerPreferences(playerId, maxpower, acolytes, cultists, manualpower, blockair, blockfire, blockearth, blockwater));

    /// <summary>
    /// A move the AI makes (it applies moves through the Display methods) for an AI seat of an online game that this
    /// device plays (the game's creator) is queued for the server as a player's move is; then it is applied.
    /// </summary>
    private void FromAi(Guid playerId, GameSignal signal, Action apply)
    {
        GameData<Game, Player, Statistics> data = GameHolder.Instance.GetCurrentGameData();
        if (data != null && !data.IsLocal && data.AiPlayers.Contains(playerId))
        {
            signal.GameId = data.Data.Id;
            lock (QueuedServerMessages)
            {
                QueuedServerMessages.Add(signal);
            }
        }
        apply();
    }

    /// <summary>A move of one of this device's seats in an online game is queued for the server (sent when the turn ends), unless refused (Refused); then it is applied.</summary>
    private void Send(Guid playerId, GameSignal signal, Action apply)
    {
        if (Refused(playerId, signal is RequestSurrenderSignal))
        {
            return;
        }
        GameData<Game, Player, Statistics> data = GameHolder.Instance.GetCurrentGameData();
        if (data != null && !data.IsLocal && data.LocalPlayers.Contains(playerId))
        {
            signal.GameId = data.Data.Id;
            QueuedServerMessages.Add(signal);
        }
        apply();
    }

    /// <summary>
    /// No move once the game is over; in an online game only for a seat that this device plays and that the game waits for
    /// (a surrender at any turn); any other is refused (neither sent nor applied).
    /// </summary>
    private bool Refused(Guid playerId, bool anyTurn = false)
    {
        GameData<Game, Player, Statistics> data = GameHolder.Instance.GetCurrentGameData();
        return data != null && (data.Data.MetaGameInfos.GameEnded
            || !data.IsLocal && (!data.LocalPlayers.Contains(playerId) || !anyTurn && ReloadMessageManager.DecidingPlayer(data.Data) != playerId));
    }

    private void Move(Guid playerId, ICommand request)
    {
        if (!Refused(playerId))
        {
            Enqueue(request);
        }
    }

    public void RequestExchangeAction(Guid playerId, int actionIndex, bool fromServer) => RequestExchangeAction(playerId, actionIndex);

    /// <summary>Starts the client anew from the main menu (the way out of a server call that does not come back).</summary>
    public void RestartApp()
    {
        EmptyQueues();
        GameHolder.Instance.CurrentGameGuid = Guid.Empty;
        zfTransitionQueueManager._.Play("MenuStart");
    }

    /// <summary>Leaves the game on screen for the main menu, or for the list of running games.</summary>
    public void RequestBackToMenu(bool toRunning = false) => MainGameScreenManager._.EndGame(toRunning);

    /// <summary>
    /// The player gives up (GameLogicController.RequestSurrender); in an online game the surrender goes to the server as
    /// the game's last move, with the ranks, so the other clients rebuild the ended game.
    /// </summary>
    public void RequestSurrenderAction(Guid playerId, Guid gameId)
    {
        GameData<Game, Player, Statistics> data;
        if (!GameHolder.Instance.Games.TryGetValue(gameId, out data))
        {
            return;
        }
        Send(playerId, new RequestSurrenderSignal { PlayerId = playerId }, () => GameLogicController.RequestSurrender(data.Data, playerId, this));
    }

    /// <summary>
    /// Starts tutorial n (MainGameScreenManager.AdvanceTutorial's steps n*100 on): the previous game is dropped, the
    /// tutorial's game (TutorialGames) is held as a local game with your seat local and the opponent's an AI seat once the game
    /// runs (tutorial 1's steps play its faction, dwellings and scroll themselves), the screen is shown in tutorial mode, the game asks your turn (from tutorial 2 on; tutorial 1
    /// asks the faction itself), and the first step is shown.
    /// </summary>
    public void DisplayStartTutorial(int tutorial)
    {
        EmptyQueues();
        Guid previous = GameHolder.Instance.CurrentGameGuid;
        if (previous != Guid.Empty && MainGameScreenManager._.InTutorial)
        {
            GameHolder.Instance.Games.Remove(previous);
        }
        Game game = TutorialGames.Create(tutorial, GameAssembly);
        GameHolder.Instance.Games[game.Id] = new GameData<Game, Player, Statistics>
        {
            Data = game,
            IsLocal = true,
            LocalPlayers = new List<Guid> { game.PlayerGuidsSorted[0] },
            AiPlayers = game.PlayerGuidsSorted.Skip(tutorial >= 2 ? 1 : 2).ToList()
        };
        GameHolder.Instance.CurrentGameGuid = game.Id;
        AIHolder._.InitAI(1, game, true);
        GameScreenStarter.Show(game.Id, false, true).Done(() =>
        {
            MainGameScreenManager._.TutorialStep = tutorial * 100;
            if (tutorial >= 2)
            {
                GameControllerBridge.StartGame(game, this);
            }
            MainGameScreenManager._.AdvanceTutorial();
        });
    }

    /// <summary>A replay on screen: advance gives its next step (false when none is left).</summary>
    public void StartReplay(Func<bool> advance)
    {
        advanceReplay = advance;
    }

    /// <summary>The replay on screen applies its next stored move (the replay controls' step and play).</summary>
    public void InteractionAdvanceReplay()
    {
        if (advanceReplay != null && !advanceReplay())
        {
            advanceReplay = null;
        }
    }

    /// <summary>
    /// A message of the server about the game on screen (or a replayed one): a player's move goes to the Display
    /// command of the move, for the player the game waits for; an AI take-over marks the seat as played by an AI.
    /// </summary>
    public void HandleMessage(object message)
    {
        GameData<Game, Player, Statistics> data = GameHolder.Instance.GetCurrentGameData();
        if (data == null)
        {
            return;
        }
        Guid player = ReloadMessageManager.DecidingPlayer(data.Data);
        switch (message)
        {
            case RequestPassSignal _:
                DisplayPass(player);
                break;
            case RequestExchangeActionSignal s:
                DisplayExchangeAction(player, s.ActionIndex);
                break;
            case RequestFactionActionSignal s:
                DisplayFactionAction(player, s.ActionIndex);
                break;
            case RequestCompleteChooseBooleanSignal s:
                DisplayCompleteChooseBoolean(s.Boolean, player);
                break;
            case RequestCompleteChooseColorSignal s:
                DisplayCompleteChooseColor(s.FieldColor, player);
                break;
            case RequestCompleteChooseFactionSignal s:
                DisplayCompleteChooseFaction(s.FactionType, player);
                break;
            case RequestCompleteChooseIntegerSignal s:
                DisplayCompleteChooseInteger(s.Id, player);
                break;
            case RequestCompleteChooseInteger2Signal s:
                DisplayCompleteChooseInteger2(s.ChosenInteger1, s.ChosenInteger2, player);
                break;
            case RequestCompleteChooseRessourceSignal s:
                DisplayCompleteChooseRessource(s.ChosenRessource, player);
                break;
            case NotifyAiTakeOverMessage m:
                data.Data.Players[m.PlayerId].IsAI = true;
                break;
            case RequestTerraformSignal _:
                DisplayTerraform(player);
                break;
            case RequestUpgradeShipSignal _:
                DisplayUpgradeShip(player);
                break;
            case RequestUpgradeShovelSignal _:
                DisplayUpgradeShovel(player);
                break;
            case RequestUpgradeBuildingSignal s:
                DisplayUpgradeBuilding(player, s.BuildingType);
                break;
            case RequestSpecialActionSignal s:
                DisplaySpecialAction(player, s.ActionIndex);
                break;
            case RequestPlacePriestSignal _:
                DisplayPlacePriest(player);
                break;
            case RequestSpendPriestSignal _:
                DisplaySpendPriest(player);
                break;
            case RequestPowerActionSignal s:
                DisplayPowerAction(player, s.ActionIndex);
                break;
            case RequestBlockPowerActionSignal s:
                DisplayBlockPowerAction(player, s.ActionIndex);
                break;
            case RequestEndTurnSignal _:
                DisplayEndTurn(player);
                break;
            case RequestSurrenderSignal s:
                GameLogicController.RequestSurrender(data.Data, s.PlayerId, this);
                break;
            case RequestSetPowerPreferencesSignal s:
                DisplaySetPowerPreferences(player, s.MaxPower, s.Switches[0], s.Switches[1], s.Switches[2], s.Switches[3], s.Switches[4], s.Switches[5], s.Switches[6]);
                break;
            default:
                Db.LogWarning("No move for " + message.GetType().Name);
                break;
        }
    }
}
