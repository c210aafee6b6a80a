/*
 * Asks a player to pick a city bonus. AI players, and local players when AlwaysAI is set, get the
 * choice from their AI on a thread-pool thread. A local human taps a city in the cities view and
 * confirms it, which sends the city id through MessageManager. In every branch the promise
 * resolves as soon as the interaction is set up, not when the choice is made.
 */
using System;
using System.Linq;
using Promises;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using BitBenderGames;
using Newtonsoft.Json;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.AI;

namespace Assets.Scripts.Commands
{
    public class InteractionChoseCityBonusCommand : ICommand
    {
        private Guid PlayerId { get; set; }     
        /// <summary>
        /// Holds the last tapped city; the confirm action reads it when pressed, so a later tap
        /// replaces an earlier one.
        /// </summary>
        private int selectedCityId;

        public InteractionChoseCityBonusCommand(Guid playerId)
        {
            this.PlayerId = playerId;
        }        

        private void DoExecute(Deferred<Exception> def)
        {
            var gameData = GameHolder.Instance.GetCurrentGameData();
            // City colors are refreshed before branching, so this happens for AI, local and other
            // players alike.
            MapGOManager._.SetCityColors();
            if ((gameData.AiPlayers.Contains(PlayerId)) || (AIHolder._.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId)))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);
                // The AI decides off the main thread and reports through MessageManager;
                // exceptions there are only logged.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        AIHolder._.SelectedAI(playernumber).AI.ChoseCityBonus(GameHolder._.GetCurrentGameData().Data, GameHolder._.GetCurrentGameData().Data.Players[PlayerId], MessageManager.Instance);
                    }
                    catch (Exception e)
                    {
                        _GarvoVoLibs.Db.LogException(e.Message, e, null);
                    }
                });
                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(PlayerId))
            {
                PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionChoseCity"));
                var data = gameData.Data;
                var player = data.Players[this.PlayerId];

                Action confirmAction = delegate
                {
                    CitiesManager._.Hide();
                    MessageManager._.RequestCompleteChooseInteger(selectedCityId, player.Id);
                };

                // Each tap records the city and shows the confirm option for it.
                Action<int> cityAction = delegate(int cityId)
                {
                    selectedCityId = cityId;
                    CitiesManager._.ShowConfirm(confirmAction, selectedCityId, PlayerId);
                };
                CitiesManager._.Init(cityAction, I2.Loc.ScriptLocalization.Get("InteractionChoseCityDescription"));
                def.Resolve();
            }
            else
            {
                // Players that are neither AI nor local get no interaction here.
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var data = GameHolder._.GetCurrentGameData().Data;
            // The faction name by itself is used as the localization key.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionChoseCityBonusCommand"), I2.Loc.ScriptLocalization.Get(data.Players[PlayerId].Faction.ToString()));
        }

        /// <summary>
        /// Only a synchronous exception from DoExecute rejects the promise.
        /// </summary>
        public Promise<Exception> Execute()
        {
            var def = new Deferred<Exception>();
            try
            {
                DoExecute(def);
            }
            catch (Exception e)
            {
                def.Reject(e);
            }
            return def.Promise();
        }

    }
}
