using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using Promises;

namespace Assets.Scripts.Commands
{
    /// <summary>What the commands that start, reload, replay or switch a game share: registering it and showing the game screen.</summary>
    public static class GameScreenStarter
    {
        /// <summary>
        /// The held game of that id (a new entry when there is none: a local game's seats are its human players and
        /// its AIs; an online game's local seat is the signed-in account's) becomes the current game.
        /// </summary>
        public static GameData<TGame, TPlayer, TStatistics> Register<TGame, TPlayer, TStatistics>(TGame game, bool isLocal)
            where TGame : IBaseGameBase
        {
            GameHolderBase<TGame, TPlayer, TStatistics> holder = zfMonoBehaviourSingleton<GameHolderBase<TGame, TPlayer, TStatistics>>._;
            GameData<TGame, TPlayer, TStatistics> data;
            if (!holder.Games.TryGetValue(game.Id, out data))
            {
                data = new GameData<TGame, TPlayer, TStatistics>();
                foreach (KeyValuePair<Guid, IBasePlayerBase> player in game.BasePlayersDict())
                {
                    if (isLocal)
                    {
                        (player.Value.IsAI ? data.AiPlayers : data.LocalPlayers).Add(player.Key);
                    }
                    else if (AccountInformationHolder.Instance != null && player.Key == AccountInformationHolder.Instance.Id)
                    {
                        data.LocalPlayers.Add(player.Key);
                    }
                }
            }
            data.Data = game;
            data.IsLocal = isLocal;
            holder.Games[game.Id] = data;
            holder.CurrentGameGuid = game.Id;
            return data;
        }

        /// <summary>
        /// Shows the game screen for the held game (as MainGameScreenManager.RevertToLastStadium does: InitGameScreen, then
        /// the "PlayStart" transition). The game is live (not a replay: MainGameScreenManager.Reloading off); outside a
        /// tutorial the tutorial step is reset, so that no tutorial step fires.
        /// </summary>
        public static Promise Show(Guid gameId, bool reloading, bool tutorial)
        {
            MainGameScreenManager screen = MainGameScreenManager._;
            if (!tutorial)
            {
                screen.TutorialStep = 0;
            }
            screen.Reloading = false;
            screen.gameObject.SetActive(true);
            Promise shown = screen.InitGameScreen(reloading, tutorial, gameId);
            zfTransitionQueueManager._.Play("PlayStart");
            return shown;
        }
    }
}
