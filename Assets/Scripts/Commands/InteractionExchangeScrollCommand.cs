/*
 * Starts the exchange-scroll choice for one player and routes it to the AI, the local UI, or
 * nothing, depending on who controls that player. Execute wraps DoExecute so that any synchronous
 * exception rejects the returned promise. Each branch resolves that promise right away, so
 * resolution means the choice was dispatched, not that it was made. The chosen scroll reaches the
 * game later through MessageManager.RequestCompleteChooseInteger, called either by the AI on a
 * thread-pool thread or by the confirm callback wired into RoundScrollsManager.
 */
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Actions;
using Promises;
using System;
using _GarvoVoLibs;
using Assets.Scripts.AIBehaveRuntime;
using garvoVo.Logic.RENRATRO.AI;

namespace Assets.Scripts.Commands
{
    public class InteractionExchangeScrollCommand : ICommand
    {
        /// <summary>
        /// The scroll picked most recently in the UI. The confirm callback reads this field only
        /// when it runs, so a later pick replaces an earlier one.
        /// </summary>
        public int selectedScrollId;

        public InteractionExchangeScrollCommand(Guid playerId)
        {
            PlayerId = playerId;
        }

        private Guid PlayerId { get; set; }

        #region Implementation of ICommand

        public Promise<Exception> Execute()
        {
            Deferred<Exception> deferred = new Deferred<Exception>();
            try
            {
                DoExecute(deferred);
            }
            catch (Exception ex)
            {
                deferred.Reject(ex);
            }
            return deferred.Promise();
        }

        private void DoExecute(Deferred<Exception> def)
        {
            GameData<Game, Player, Statistics> gameData = GameHolder.Instance.GetCurrentGameData();

            // Only in the ExchangeScroll phase, the HUD is refreshed and a snapshot of the game is
            // stored as LastStadium. The snapshot is taken before the AI/local split, so it
            // happens for AI players too.
            if (gameData.Data.GamePhase == GamePhases.ExchangeScroll)
            {
                MainGameScreenManager.Instance.UpdateHUDInfos();
                MainGameScreenManager.Instance.LastStadium = new Game(gameData.Data);
                // The Id is assigned separately after building the snapshot from the copy
                // constructor.
                MainGameScreenManager.Instance.LastStadium.Id = gameData.Data.Id;
                // Revert is switched off here and switched back on only in the local-player
                // branch.
                LeftSideConsoleManager.Instance.SetRevertInteractivity(false);
            }

            // && binds tighter than ||, so this means: an AI player, or AlwaysAI is set and the
            // player is local.
            if (gameData.AiPlayers.Contains(PlayerId) || AIHolder.Instance.AlwaysAI && gameData.LocalPlayers.Contains(PlayerId))
            {
                int playernumber = gameData.Data.PlayerGuidsSorted.IndexOf(PlayerId);

                System.Threading.ThreadPool.QueueUserWorkItem
                (x =>
                 {
                     try
                     {
                         // Game data is fetched again inside the worker instead of using the
                         // captured gameData. Any exception is only logged, because by then the
                         // promise is already resolved.
                         AIHolder.Instance.SelectedAI(playernumber).AI.ExchangeScroll(
                             GameHolder.Instance.GetCurrentGameData().Data,
                             GameHolder.Instance.GetCurrentGameData().Data.Players[PlayerId],
                             MessageManager.Instance);
                     }
                     catch (Exception er)
                     {
                         Db.LogException(er.Message, er);
                     }
                 }
                );

                def.Resolve();
            }
            else if (gameData.LocalPlayers.Contains(PlayerId))
            {
                LeftSideConsoleManager.Instance.SetRevertInteractivity(true);

                PrompterManager.Instance.Show(I2.Loc.ScriptLocalization.Get("InteractionExchangeScroll"));

                Player player = gameData.Data.Players[PlayerId];

                Action confirmAction = () =>
                                       {
                                           MessageManager.Instance.RequestCompleteChooseInteger(selectedScrollId, player.Id);
                                       };


                // Each pick stores the id and asks for confirmation. The confirm action sends
                // whatever selectedScrollId holds when it is pressed.
                Action<int> newScrollAction = (int scrollId) =>
                                              {
                                                  selectedScrollId = scrollId;
                                                  RoundScrollsManager.Instance.ShowConfirm(selectedScrollId, confirmAction, player.Faction);
                                              };

                // The last two arguments are passed unchanged to RoundScrollsManager.Init.
                RoundScrollsManager.Instance.Init(gameData.Data, newScrollAction, I2.Loc.ScriptLocalization.Get("InteractionExchangeScrollDescription"), true, -1);

                def.Resolve();
            }
            else
            {
                // Players who are neither AI nor local, such as remote players, get no UI. The
                // command still resolves so the command flow continues.
                def.Resolve();
            }
        }

        public string MessageAsString()
        {
            var gameData = GameHolder.Instance.GetCurrentGameData().Data;

            // The faction name comes from a localization key built as "FactionName" plus the
            // faction enum value.
            return string.Format(I2.Loc.ScriptLocalization.Get("InteractionExchangeScrollCommand"),
                I2.Loc.ScriptLocalization.Get("FactionName" + gameData.Players[PlayerId].Faction));
        }

        #endregion
    }
}
