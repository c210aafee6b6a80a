using System;
using _GarvoVoLibs;
using Assets._GarvoVoSharedScripts.MessageManagerNamespace;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Messages.Signals;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.RENRATROSpecific
{
    /// <summary>
    /// Rebuilds a game from its stored messages: each player move signal is applied to Game through the logic, silently
    /// (a dummy message manager), for the player the game waits for. An AI take-over marks the seat as played by an AI
    /// when the rebuilt game is to be played here (aiTakeOver); a game only listed ignores it.
    /// </summary>
    public class ReloadMessageManager : ReloadMessageManagerBase<Game>
    {
        private readonly bool aiTakeOver;
        private readonly RENRATRODummyMessageManager silent = new RENRATRODummyMessageManager();

        public ReloadMessageManager(bool aiTakeOver)
        {
            this.aiTakeOver = aiTakeOver;
        }

        /// <summary>The player whose answer the game waits for: the one asked in a pending map decision, else the current player.</summary>
        public static Guid DecidingPlayer(Game game)
        {
            return game.GamePhase == GamePhases.PlayGame && game.RoundDescription.ActionToComplete != null
                ? game.RoundDescription.CurrentPlayerID
                : game.CurrentPlayer;
        }

        public override void HandleMessage(object concreteStreamMessage)
        {
            Guid player = DecidingPlayer(Game);
            switch (concreteStreamMessage)
            {
                case RequestPassSignal _:
                    GameLogicController.RequestPass(Game, player, silent);
                    break;
                case RequestExchangeActionSignal s:
                    GameLogicController.RequestExchangeAction(Game, player, s.ActionIndex, silent);
                    break;
                case RequestCompleteChooseBooleanSignal s:
                    GameLogicController.RequestCompleteChooseBoolean(Game, s.Boolean, player, silent);
                    break;
                case RequestCompleteChooseColorSignal s:
                    GameLogicController.RequestCompleteChooseColor(Game, s.FieldColor, player, silent);
                    break;
                case RequestCompleteChooseFactionSignal s:
                    GameLogicController.RequestCompleteChooseFaction(Game, s.FactionType, player, silent);
                    break;
                case RequestCompleteChooseIntegerSignal s:
                    GameLogicController.RequestCompleteChooseInteger(Game, s.Id, player, silent);
                    break;
                case RequestCompleteChooseInteger2Signal s:
                    GameLogicController.RequestCompleteChooseInteger2(Game, s.ChosenInteger1, s.ChosenInteger2, player, silent);
                    break;
                case RequestCompleteChooseRessourceSignal s:
                    GameLogicController.RequestCompleteChooseRessource(Game, s.ChosenRessource, player, silent);
                    break;
                case RequestTerraformSignal _:
                    GameLogicController.RequestTerraform(Game, player, silent);
                    break;
                case RequestUpgradeShipSignal _:
                    GameLogicController.RequestUpgradeShip(Game, player, silent);
                    break;
                case RequestUpgradeShovelSignal _:
                    GameLogicController.RequestUpgradeShovel(Game, player, silent);
                    break;
                case RequestUpgradeBuildingSignal s:
                    GameLogicController.RequestUpgradeBuilding(Game, player, s.BuildingType, silent);
                    break;
                case RequestSpecialActionSignal s:
                    GameLogicController.RequestSpecialAction(Game, player, s.ActionIndex, silent);
                    break;
                case RequestPlacePriestSignal _:
                    GameLogicController.RequestPlacePriest(Game, player, silent);
                    break;
                case RequestSpendPriestSignal _:
                    GameLogicController.RequestSpendPriest(Game, player, silent);
                    break;
                case RequestPowerActionSignal s:
                    GameLogicController.RequestPowerAction(Game, player, s.ActionIndex, silent);
                    break;
                case RequestBlockPowerActionSignal s:
                    GameLogicController.RequestBlockPowerAction(Game, player, s.ActionIndex, silent);
                    break;
                case RequestEndTurnSignal _:
                    GameLogicController.RequestEndTurn(Game, player, silent);
                    break;
                case RequestSurrenderSignal s:
                    GameLogicController.RequestSurrender(Game, s.PlayerId, silent);
                    break;
                case RequestSetPowerPreferencesSignal s:
                    GameLogicController.RequestSetPowerPreferences(Game, player, s.MaxPower, s.Switches[0], s.Switches[1], s.Switches[2], s.Switches[3], s.Switches[4], s.Switches[5], s.Switches[6], silent);
                    break;
                case NotifyAiTakeOverMessage m:
                    if (aiTakeOver)
                    {
                        Game.Players[m.PlayerId].IsAI = true;
                    }
                    break;
                default:
                    // A faction action has no move in the rules (DisplayFactionActionCommand shows nothing either).
                    Db.LogWarning("Reload: no move for " + concreteStreamMessage.GetType().Name);
                    break;
            }
        }
    }
}
