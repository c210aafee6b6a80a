/*
 * Handles a player's choice to place or spend a priest on a cult. Execute only acts for AI
 * players, queuing PlacePriestForCult on a thread-pool worker and resolving at once; for any other
 * player it just resolves. The human UI is in static ExecuteInOne, which Execute does not call: a
 * cult pick stores the cult and the place flag in static fields, and the action then enabled on
 * CultsManager reads them to send the requests. Because these fields are static, all instances and
 * calls share one selection.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.AI;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using I2.Loc;
using Assets.Scripts.AIBehaveRuntime;
using System.Threading;
using _GarvoVoLibs;

namespace Assets.Scripts.Commands
{
    public class InteractionPlacePriestForCultCommand : ICommand
    {

        /// <summary>
        /// Last cult picked; it is read when the enabled action runs, so a later pick overwrites
        /// what that action sends.
        /// </summary>
        static RessourceType selectedCult;

        static bool alreadyselected;

        /// <summary>
        /// True means place a priest and false means spend one; it is reset to false on every cult
        /// pick and changed only by the panel callbacks.
        /// </summary>
        static bool place;

        public InteractionPlacePriestForCultCommand(Guid playerId)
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
			// AI player, or local player while AlwaysAI is on; AI errors are logged on the worker
			// and never reject the promise.
			if ((gameData.AiPlayers.Contains(PlayerId)) || (zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
			{
				int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
				ThreadPool.QueueUserWorkItem(o =>
				{
					try
					{
						zfMonoBehaviourSingleton<AIHolderBase<IAIObject<garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>, garvoVo.Logic.RENRATRO.AI.ItxmAI, garvoVo.Logic.RENRATRO.Model.Game>>.Instance.SelectedAI(playernumber).AI.PlacePriestForCult(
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
            else
			{
				def.Resolve();
			}                
        }

        public static void ExecuteInOne(Guid playerId, bool reset)
        {

			var gameData = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData();
			var game = gameData.Data;
            var player = game.Players[playerId];
            zfMonoBehaviourSingleton<PrompterManager>.Instance.Show(ScriptLocalization.Get("InteractionPlacePriestForCult"));
            // Each cult pick selects that cult's priest slot list; types other than Air, Earth,
            // Fire and Water throw inside this callback.
            Action<RessourceType> cultaction = new Action<RessourceType>(culttype =>
            {
                selectedCult = culttype;
                List<PriestSlot> slots = null;
                switch (culttype)
                {
                    case RessourceType.Air:
                        slots = game.AirPriestSlots;
                        break;
                    case RessourceType.Earth:
                        slots = game.EarthPriestSlots;
                        break;
                    case RessourceType.Fire:
                        slots = game.FirePriestSlots;
                        break;
                    case RessourceType.Water:
                        slots = game.WaterPriestSlots;
                        break;
                    default:
                        throw new Exception("Dont know cult " + culttype);
                }
                // The panel is set up once, for the first unowned slot; if every slot has an owner
                // it is never initialised and place stays false, so the spend request is sent.
                place = false;
                foreach (var slot in slots)
                {
                    if (slot.Owner == Guid.Empty)
                    {
                        zfMonoBehaviourSingleton<PlaceSpendPriestPanelManager>.Instance.Init(
                            () => { place = true; },
                            () => { place = false; });
                        break;
                    }
                }

                // Hides the cult view, sends the place or spend request first, then completes the
                // choice with selectedCult as it is when the action runs.
                Action action = () => {
                    zfMonoBehaviourSingleton<CultsManager>.Instance.Hide();
                    if (place)
                    {
                        zfMonoBehaviourSingleton<MessageManager>.Instance.RequestPlacePriest(player.Id);
                    }
                    else
                    {
                        zfMonoBehaviourSingleton<MessageManager>.Instance.RequestSpendPriest(player.Id);
                    }
                    zfMonoBehaviourSingleton<MessageManager>.Instance.RequestCompleteChooseRessource(selectedCult, playerId);
                };

                // Nothing is sent on the cult pick itself; the requests go out only when the
                // player triggers this enabled action.
                zfMonoBehaviourSingleton<CultsManager>.Instance.EnableAction(action);
            });

            zfMonoBehaviourSingleton<CultsManager>.Instance.Init(cultaction, ScriptLocalization.Get("InteractionPlacePriestForCultDescription"), 0);
        }

		public string MessageAsString()
		{
			Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.GetCurrentGameData().Data;
			return String.Format(ScriptLocalization.Get("InteractionPlacePriestForCultCommand"), ScriptLocalization.Get("FactionName" + game.Players[PlayerId].Faction));
		}
	}
}
