/*
 * Runs one player's free house placement, which ends with a field id sent through
 * MessageManager.RequestCompleteChooseInteger. In the PlaceHouseFreely phase it first snapshots
 * the game into LastStadium and disables revert, and a scripted tutorial step may then answer in
 * the player's place. After that, an AI decides on a thread-pool worker, or a local human picks a
 * field through focusaction, confirmAction and rejectAction, which share selectedFieldId and
 * alreadyselected on this instance. Every path that does not throw resolves the deferred before
 * the choice is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.AI;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using UnityEngine;
using BitBenderGames;
using I2.Loc;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using Assets.Scripts.AIBehaveRuntime;
using System.Threading;
using _GarvoVoLibs;

namespace Assets.Scripts.Commands
{
    public class InteractionPlaceHouseFreelyCommand : ICommand
    {

        int selectedFieldId;

        /// <summary>
        /// Latch that makes focusaction ignore further taps while one field is being confirmed;
        /// only rejectAction clears it, so after a confirm it stays set for this instance.
        /// </summary>
        bool alreadyselected;

        public InteractionPlaceHouseFreelyCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        Guid PlayerId { get; set; }

        /// <summary>
        /// A synchronous throw from DoExecute becomes a rejected promise; exceptions in the AI
        /// worker or in later UI callbacks never reach this promise.
        /// </summary>
        public Promise<Exception> Execute()
        {
            var deferred = new Deferred<Exception>();
            try
            {
                DoExecute(deferred);
            }
            catch (Exception e)
            {
                deferred.Reject(e);
            }
			return deferred.Promise();
		}

        void DoExecute(Deferred<Exception> def)
        {

            var gameData = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData();
            if (gameData.Data.GamePhase == GamePhases.PlaceHouseFreely)
            {
                // The snapshot is skipped only when the current player is last in
                // PlayerGuidsSorted and holds exactly one HouseCounter; e.g. with three players,
                // the third player at HouseCounter 1 gets no snapshot, but at 2, or as the first
                // player, it does.
                if (!(gameData.Data.PlayerGuidsSorted.Last() == gameData.Data.CurrentPlayer && gameData.Data.Players[gameData.Data.CurrentPlayer].Ressources[(int)RessourceType.HouseCounter] == 1))
                {
                    zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.UpdateHUDInfos();
                    zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.LastStadium = new Game(gameData.Data);
                    zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.LastStadium.Id = gameData.Data.Id;
                    zfMonoBehaviourSingleton<LeftSideConsoleManager>.Instance.SetRevertInteractivity(false);
                }
                
            }

			if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.InTutorial)
			{
				// At tutorial step 115 the command answers for PlayerGuidsSorted[1] across
				// successive executions: first the field at (10,5), then the one at (10,2)
				// together with EndTurn; a later execution with another accepted id advances the
				// tutorial and continues into the normal flow below.
				if(zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialStep == 115)
				{
					int fieldId = -1;
					int fieldId2 = -1;

					foreach (var field in gameData.Data.Map.FieldsAsList)
					{
						if (field.XCoordinate == 10 && field.YCoordinate == 5)
						{
							fieldId = field.Id;
						}
						if (field.XCoordinate == 10 && field.YCoordinate == 2)
						{
							fieldId2 = field.Id;
						}
					}

					if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialAcceptedId == -1)
					{
						zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialAcceptedId = fieldId;
						zfMonoBehaviourSingleton<MessageManager>.Instance.DisplayCompleteChooseInteger(fieldId, gameData.Data.PlayerGuidsSorted[1], false);
						def.Resolve();
						return;
					}
					else if (zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialAcceptedId == fieldId)
					{
						zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.TutorialAcceptedId = fieldId2;
						
						zfMonoBehaviourSingleton<MessageManager>.Instance.DisplayCompleteChooseInteger(fieldId2, gameData.Data.PlayerGuidsSorted[1], false);
						zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.EndTurn ();
						def.Resolve();
						return;
					}
					zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.AdvanceTutorial();
				}
			}
			zfMonoBehaviourSingleton<PlayersManager>.Instance.Hide(false);

			// Captured by the closures below, which disable touch camera control while the confirm
			// view is open and re-enable it after the return to overview.
			MobileTouchCamera camcomponent = Camera.main.GetComponent<MobileTouchCamera>();

			// The AI path is taken for an AI player, or for a local player while AlwaysAI is on;
			// remote human players reach the last else, which only resolves.
			if ((gameData.AiPlayers.Contains(PlayerId)) || (zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
			{
				int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
				// The AI reads the current game data again when the worker starts, reports its
				// choice through MessageManager, and any exception is only logged.
				ThreadPool.QueueUserWorkItem(o =>
				{
					try
					{
						zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.SelectedAI(playernumber).AI.PlaceHouseFreely(
							zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data,
							zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data.Players[PlayerId],
							zfMonoBehaviourSingleton<MessageManager>.Instance);
					}
					catch (Exception ex)
					{
                        Db.LogException(ex.Message, ex);
					}
				});
				def.Resolve();
			}
			else if(gameData.LocalPlayers.Contains(PlayerId))
			{
				zfMonoBehaviourSingleton<LeftSideConsoleManager>.Instance.SetRevertInteractivity(true);
                zfMonoBehaviourSingleton<MainGameScreenManager>.Instance.UpdateHUDInfos();
                zfMonoBehaviourSingleton<PrompterManager>.Instance.Show(ScriptLocalization.Get("InteractionPlaceHouseFreely"));
                var player = gameData.Data.Players[PlayerId];
				Action confirmAction = new Action(() => {
                    zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitAllPlayerScreens", () => {
                        zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview().Done(() => {
                             camcomponent.enabled = true;
                            zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseInteger(selectedFieldId, player.Id);
                        });
                    });
				
				});
				// Clears the latch first so the re-run accepts a tap again, then passes this same
				// command to TryInteraction.
				Action rejectAction = new Action(() => {
					zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitAllPlayerScreens", () => {
                        zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview().Done(() => {
                             
                          


                            camcomponent.enabled = true;

                            alreadyselected = false;
                            zfMonoBehaviourSingleton<MessageManager>.Instance.TryInteraction(this);
                        });
					});
                });
				// Only the first tap is acted on: it stores and animates the field, moves the
				// camera there and, once that move finishes, locks the camera and opens the
				// confirm view with the no-cost text.
				Action<int> focusaction = new Action<int>(fieldId => {
					if (alreadyselected)
					{
						return;
					}
					alreadyselected = true;

					selectedFieldId = fieldId;
                    zfMonoBehaviourSingleton<MapGOManager>.Instance.AnimateField(selectedFieldId);

                    zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToField(selectedFieldId).Done (() => {
						camcomponent.enabled = false;
						zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("EnterPlayerScreenConfirm");

						var question = ScriptLocalization.Get("PlaceHouseFreelyDescription");

					
						var cost = ScriptLocalization.Get("NoCost");

						zfMonoBehaviourSingleton<ConfirmViewManager>.Instance.Init(confirmAction, rejectAction, question, cost);


					});
				});

				// Ice, Volcano and Colorless home colours are replaced by the game's chosen
				// colour; the checks run in order, so a replacement colour is tested again by the
				// later ifs.
				var color = player.Homefield;
                if (color == FieldColor.Ice)
                {
                    color = gameData.Data.ColorToIce;
                }
                if (color == FieldColor.Volcano)
                {
                    color = gameData.Data.ColorToVolcano;
                }
                if (color == FieldColor.Colorless)
                {
                    color = gameData.Data.ColorToColorless;
                }
				zfMonoBehaviourSingleton<MapGOManager>.Instance.FocusAllEmptyOfColor(new List<FieldColor> { color }, focusaction, player.Faction == FactionType.Riverwalkers);
				def.Resolve();
			}
			else
			{
				def.Resolve();
			}

		}

		public string MessageAsString()
		{
			Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data;
			return String.Format(ScriptLocalization.Get("InteractionPlaceHouseFreelyCommand"), ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction.ToString()));
		}
	}
}
