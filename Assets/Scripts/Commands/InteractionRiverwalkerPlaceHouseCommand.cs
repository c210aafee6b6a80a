/*
 * Lets a player pick a field from MapController.GetOpenFieldsInRiverwalkerRange for a house and
 * sends the field id through MessageManager.RequestCompleteChooseInteger. AI players are handled
 * on a thread-pool worker, and local humans get the same focus, confirm and reject flow as free
 * house placement, with the latch and the selected field kept on this instance. The public static
 * doInOne flag lets the next local execution skip all UI once. Every path that does not throw
 * resolves the deferred right away.
 */
using System;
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
    public class InteractionRiverwalkerPlaceHouseCommand : ICommand
    {

        int selectedFieldId;

        /// <summary>
        /// Set by the first accepted tap and cleared only by rejectAction; while it is set, further
        /// taps are ignored.
        /// </summary>
        bool alreadyselected;

		/// <summary>
		/// Shared by all instances: when true, the next local execution clears it and resolves
		/// without prompt, focus or confirm view, while AI executions leave it untouched.
		/// </summary>
		public static bool doInOne = false;

        public InteractionRiverwalkerPlaceHouseCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        Guid PlayerId { get; set; }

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
			// AI player, or local player under AlwaysAI; errors on the worker are logged and do
			// not reach the promise.
			if ((gameData.AiPlayers.Contains(PlayerId)) || (zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
			{
				int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
				ThreadPool.QueueUserWorkItem(o =>
				{
					try
					{
						zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.SelectedAI(playernumber).AI.RiverwalkerPlaceHouse(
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
			else if (gameData.LocalPlayers.Contains(PlayerId))
			{
				if (doInOne)
				{
					doInOne = false;
					def.Resolve();
					return;
				}
				// Fetched only after the doInOne check; the closures switch it off while the
				// confirm view is open and back on after returning to the overview.
				MobileTouchCamera camcomponent = Camera.main.GetComponent<MobileTouchCamera>();

				zfMonoBehaviourSingleton<PrompterManager>.Instance.Show(ScriptLocalization.Get("InteractionRiverwalkerPlaceHouse"));
                var player = gameData.Data.Players[PlayerId];
				Action confirmAction = new Action(() => {
					zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitAllPlayerScreens", () => {
                        zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview().Done(() => {
                            camcomponent.enabled = true;
                            zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseInteger(selectedFieldId, player.Id);
                        });
					});
				});
				// Clears the latch before handing this same command to TryInteraction, so the
				// re-run accepts a new tap.
				Action rejectAction = new Action(() => {
					zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ExitAllPlayerScreens", () => {
                        zfMonoBehaviourSingleton<MapGOManager>.Instance.GoToOverview().Done(() => {
                            camcomponent.enabled = true;

                            alreadyselected = false;
                            zfMonoBehaviourSingleton<MessageManager>.Instance.TryInteraction(this);
                        });
					});
                });
				// The first tap animates the field, moves the camera to it and, after that move,
				// opens the confirm view with the free house texts.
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
				// Unlike free house placement, the offered fields come from the Riverwalker range
				// on the current data rather than from a colour.
				var openFields = MapController.GetOpenFieldsInRiverwalkerRange(gameData.Data, player, false);
                zfMonoBehaviourSingleton<MapGOManager>.Instance.FocusFields(openFields, focusaction);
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
			// Uses the InteractionPlaceHouseFreelyCommand format key, so the log line reads the
			// same as for the free house command.
			return String.Format(ScriptLocalization.Get("InteractionPlaceHouseFreelyCommand"), ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction.ToString()));
		}
	}
}
