/*
 * Rebuilds a game from its stored additional data and puts the display back into the state that
 * game was in. CreateGameFromAddtionalData reads the map and builds a fresh Game. StartGame starts
 * that game through GameLogicController with a dummy message manager. Messages during the reload
 * go through one ReloadMessageManager, created lazily and tied to this.game. DisplayReloadedGame
 * then clears queued server messages, keeps a copy of the game in LastStadium, and either opens
 * the interaction that matches the game's phase or pending action or shows the end screen.
 */
using System.Collections.Generic;
using Assets.Scripts.RENRATROSpecific;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;

namespace Assets.Scripts.Commands.Display
{
    public class DisplayReloadGameV2Command : DisplayReloadGameV2CommandBase<Game, Player, Statistics>
	{
		public DisplayReloadGameV2Command (object game, bool isLocal) : base((Game)game, isLocal)
		{
		}
	
	    /// <summary>
	    /// The ReloadMessageManager is created on the first message only, with Game set to
	    /// this.game at that moment. Every later message reuses that instance, so the manager keeps
	    /// that same game reference.
	    /// </summary>
	    protected override void HandleReloadMessageManagerMessage (garvoVoMessageBase action)
	    {
            if (ReloadMessageManager == null)
            {
                ReloadMessageManager = new ReloadMessageManager(true) { Game = this.game };
	        }
			ReloadMessageManager.HandleMessage(action);
	    }
	
	    /// <summary>
	    /// The passed game only supplies NetworkGameInfos.AdditionalGameData, and the cast throws
	    /// unless that is a RENRATROAdditionalGameData. The result is a new game created from those
	    /// settings, including the stored RandomSeed, not the passed instance.
	    /// </summary>
	    protected override Game CreateGameFromAddtionalData (Game game)
	    {
            var adata = (RENRATROAdditionalGameData)game.NetworkGameInfos.AdditionalGameData;
	        // The map is read by name and stored back on the additional data, so MapDescriptor is
	        // already set when CreateNewGame receives it on the next lines.
	        adata.MapDescriptor = MapReader.ReadMap(MessageManager._.GameAssembly, Assets._GarvoVoLibs.Net.JsonHelper.Deserialize<Dictionary<FactionType, int>>, adata.MapName);
           global::_GarvoVoLibs.Db.LogError("RandomSeed: " + adata.RandomSeed);
            return GameLogicController.CreateNewGame(adata.GameType, adata.GameId, adata.TurnTimeInMinutes, adata.SortedPlayerNamePairs, adata.CustomGameTimeoutMode, adata.RankedGameTimeMode, adata.FireAndIceExpansion, adata.SelectionMode, adata.MapDescriptor, adata.KeepPassOrder, adata.UseMapScores, adata.RandomSeed);
	    }
	
	    protected override void StartGame (Game game)
	    {
            var controller = new GameLogicController();
            controller.StartGame(game, new RENRATRODummyMessageManager());
	    }
	
	    protected override void AdditonalSetup ()
	    {
            (MenuManager.Instance as MenuManager).AdditionalBackgrounds.SetActive(false);
	    }
	
	    protected override void DisplayReloadedGame ()
	    {
            // Server messages queued up to now are dropped before any interaction is opened.
            MessageManager._.QueuedServerMessages.Clear();

			if (AIHolder._.AlwaysAI) {
				AIHolder._.InitAIs (this.game, true);
			}
			// LastStadium is a new Game built from this.game, with Copy then cleared and Id set to
			// the same value as this.game.
			MainGameScreenManager._.LastStadium = new Game(this.game);
			MainGameScreenManager._.LastStadium.Copy = false;
			MainGameScreenManager._.LastStadium.Id = this.game.Id;

			// The branches are checked in order and only the first match runs: an ended game goes
			// to the end screen, then the four setup phases are checked, then the type of
			// RoundDescription.ActionToComplete, and only when none applies does the ordinary turn
			// prompt run.
			if (game.MetaGameInfos.GameEnded) {
				ScoresManager._.Init(this.game, true);
				MainGameScreenManager._.DisplayEndGame ();
				MainGameScreenManager._.MenuTweener.StartTransition("Exit");
			} else if (game.GamePhase == GamePhases.ChooseFaction) {
				MessageManager._.InteractionChooseFaction(this.game.CurrentPlayer);
			} else if (game.GamePhase == GamePhases.ChooseVulcanColor) {
				MessageManager._.InteractionChooseVulcanColor(this.game.CurrentPlayer);
			} else if (game.GamePhase == GamePhases.PlaceHouseFreely) {
				MessageManager._.InteractionPlaceHouseFreely(this.game.CurrentPlayer);
			} else if (game.GamePhase == GamePhases.ExchangeScroll) {
				MessageManager._.InteractionExchangeScroll(this.game.CurrentPlayer);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.Optional) {
				var currentAction = game.RoundDescription.ActionToComplete as OptionalAction;
				if (currentAction.LocaString == "Optional_EarnNeighboringMana" && game.Map.FieldsAsList[(currentAction.Action as EarnNeighboringManaAction).TargetField].Owner == game.RoundDescription.CurrentPlayerID) {
					if (game.RoundDescription.WaitingForEndTurn) {
						MessageManager._.DisplayActionEnded (game.CurrentPlayer);
					} else {
						MessageManager._.InteractionPlayerTurn (game.CurrentPlayer);
					}
					return;
				}
				MessageManager._.InteractionOptional (game.RoundDescription.CurrentPlayerID, currentAction.LocaString, currentAction.LocaValue);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.EarnChosenCult) {
				var currentAction = game.RoundDescription.ActionToComplete as EarnChosenCultAction;
				MessageManager._.InteractionEarnChosenCult (game.CurrentPlayer, currentAction.Amount);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.Terraform) {
				var currentAction = game.RoundDescription.ActionToComplete as TerraformAction;
				// Open fields in range are marked only when the terraform is not an end-of-round
				// one. In both cases the field choice is then opened with the EndOfRound flag
				// passed on.
				if (!currentAction.EndOfRound) {
					MapController.SetOpenFieldsInRange(game, game.Players[game.CurrentPlayer], showDigablesIndicators : false);
				}
				MessageManager._.InteractionChooseTerraformField(game.CurrentPlayer, currentAction.EndOfRound);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.TerraformToColor) {
				var currentAction = game.RoundDescription.ActionToComplete as TerraformToColorAction;
				if (!currentAction.EndOfRound) {
					MapController.SetOpenFieldsInRange(game, game.Players[game.CurrentPlayer], showDigablesIndicators : false);
				}
				MessageManager._.InteractionChooseTerraformField(game.CurrentPlayer, currentAction.EndOfRound);
			} else if (game.RoundDescription.ActionToComplete != null && game.RoundDescription.ActionToComplete.Type == ActionType.RiverwalkerPlaceHouse) {
				MessageManager._.InteractionRiverwalkerPlaceHouse (game.CurrentPlayer);
			} else {
				// With WaitingForEndTurn set, the ended-action state is shown instead of a fresh
				// turn prompt.
				if (game.RoundDescription.WaitingForEndTurn) {
					MessageManager._.DisplayActionEnded (game.CurrentPlayer);
				} else {
					MessageManager._.InteractionPlayerTurn (game.CurrentPlayer);
				}
			}
	    }
	
	    /// <summary>
	    /// These are the same three steps as the ended-game branch of DisplayReloadedGame: scores
	    /// are initialised from this.game, the end screen is shown, then the Exit transition
	    /// starts.
	    /// </summary>
	    protected override void DisplayEndGame ()
	    {
			ScoresManager._.Init(this.game, true);
			MainGameScreenManager._.DisplayEndGame ();
			MainGameScreenManager._.MenuTweener.StartTransition("Exit");
	    }
	
	    protected override Promises.Promise AdditionalStartGameAnimations ()
	    {
		    return MainGameScreenManager.Instance.UpdateHUDInfos();
	    }
	
	    /// <summary>
	    /// This sets up the AI for a single index on the reloaded game, while DisplayReloadedGame
	    /// sets up all AIs at once when AlwaysAI is on.
	    /// </summary>
	    protected override void InitAI (int index)
	    {
		    AIHolder._.InitAI (index, game, true);
	    }
	}
}
