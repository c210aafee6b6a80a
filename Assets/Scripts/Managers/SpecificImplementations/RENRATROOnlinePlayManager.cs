/*
 * Online game manager that reloads the player's games from the server and rebuilds each one
 * locally by replaying its turn steps. UpdateGame fetches a single game, refits it and stores it
 * in the shared game holder. MyGamesAPICall shows a loading blocker and fetches all games plus the
 * notifications thread. It then rebuilds ended, running and AI games, merges them into allgames
 * while keeping hotseat games, collects custom two-player game notifications for this prefix, and
 * hands everything to the Fill coroutine. RefitGame converts games that still lack the list and
 * array forms, once per game.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Map;
using Assets.Scripts.Shared;
using Assets.Scripts.RENRATROHubs;
using Assets.Scripts.RENRATROSpecific;
using Assets._GarvoVoLibs.Net;
using Assets.Scripts.RENRATROControls;
using Assets.Scripts.RENRATROScreens;
using garvoVo.Logic.RENRATRO.EmbeddedMaps;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.Profile;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using I2.Loc;

public class RENRATROOnlinePlayManager : OnlinePlayManagerBase<Game, Player, Statistics>
{
    public override void UpdateGame(Guid gameid)
    {
        // Returns early when the id is unknown to the game holder, so no request is sent for a
        // game the client does not track.
        if (!zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.Games.ContainsKey(gameid))
        {
            _GarvoVoLibs.Db.LogError("OnlinePlayManagerBase::UpdateGame with GameId that is not in gameslist.");
            return;
        }

        MessageManager.GameHub.Game(new GameSignal { GameId = gameid }).Done(delegate (GameReplySignal<Game> reply)
        {
            // Checked again inside the callback because the game may have left the holder while
            // the request was pending; indexing Games[gameid] would then throw.
            if (!zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.Games.ContainsKey(gameid))
            {
                _GarvoVoLibs.Db.Log("OnlinePlayManagerBase::UpdateGame::MessageManager.GameHub.Game::Done with GameId that is not in gameslist: " + gameid);
                return;
            }
            // refit not bugfixed games, when the app has to refetch a whole game (after a reopen)
            RefitGame(reply.Game);

            // The fetched game replaces the stored data before the base update runs, so the base
            // logic sees the refitted server state.
            zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.Games[gameid].Data = reply.Game;

            base.UpdateGame(gameid);
            // The next-game helper is refreshed only while a game is open, that is, while
            // CurrentGameGuid is not empty.
            if (zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>.Instance.CurrentGameGuid != Guid.Empty)
            {
                zfMonoBehaviourSingleton<GoToNextGameManager>.Instance.UpdateData();
            }
        });
    }

    public override void MyGamesAPICall(System.Guid focusid)
    {
        zfMonoBehaviourSingleton<garvoVoIdentityManager>.Instance.RegisterOrLogin().Done(delegate ()
        {
            // Workaround
            Action action = delegate ()
            {
                zfMonoBehaviourSingleton<MessageManager>._.RestartApp();
            };
            // The blocker's cancel action restarts the app through MessageManager.
            zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock(LocalizationManager.GetTermTranslation("Loading running games"),
                LocalizationManager.GetTermTranslation("Cancel"),
                action, 7f);

            MessageManager.GameHub
            .MyGamesAsTurnSteps(new EmptySignal())
            .Done(delegate (MyGamesAsTurnStepsReply mygamessignal)
            {
                // The notifications thread is requested only after the games reply arrives, and
                // all rebuilding happens in its callback, so a failure there leaves allgames
                // unchanged.
                Net.Net.Social.RequestNotificationsThreadForUser(new StringSignal(zfMonoBehaviourSingleton<garvoVoIdentityManager>._.GamePrefix))
                    .Done((ChatThreadSignal chatThreadSignal) =>
                    {
                        var newendedgames = new List<Game>();
                        List<Game> newlocalgames = new List<Game>();
                        var newaigames = new List<Game>();
                        // One dummy message manager and one logic controller are shared by every
                        // replayed game, while each game gets its own ReloadMessageManager bound
                        // to it.
                        var dummyMessageManager = new RENRATRODummyMessageManager();

                        GameLogicController glc = new GameLogicController();

                        foreach (TurnStepAdditionalDataTuple tupel in mygamessignal.UnarchivedEndedGames)
                        {
                            // Each tuple is rebuilt inside its own try block, so a game that fails
                            // to load or replay is logged and skipped while the rest still load.
                            try
                            {
                                RENRATROAdditionalGameData additionalGameData = (RENRATROAdditionalGameData)tupel.AdditionalGameData;
                                //load Map
                                additionalGameData.MapDescriptor = MapReader.ReadMap(zfMonoBehaviourSingleton<MessageManager>._.GameAssembly, JsonHelper.Deserialize<Dictionary<FactionType, int>>, additionalGameData.MapName);
                                Game game = GameLogicController.CreateNewGame(additionalGameData.GameType, additionalGameData.GameId, additionalGameData.TurnTimeInMinutes, additionalGameData.SortedPlayerNamePairs, additionalGameData.CustomGameTimeoutMode, additionalGameData.RankedGameTimeMode, additionalGameData.FireAndIceExpansion, additionalGameData.SelectionMode, additionalGameData.MapDescriptor, additionalGameData.KeepPassOrder, additionalGameData.UseMapScores, additionalGameData.RandomSeed);

                                ReloadMessageManager rmmanager = new ReloadMessageManager(false);
                                rmmanager.Game = game;
                                RepopulateGameByTurnsteps(glc, game, dummyMessageManager, tupel, rmmanager);

                                newendedgames.Add(game);
                            }
                            catch (Exception e)
                            {
                                _GarvoVoLibs.Db.LogException(e.Message, e);
                            }
                        }
                        // Running games are rebuilt the same way as ended ones but collected
                        // separately, so already-ended ones can be filtered out below.
                        foreach (TurnStepAdditionalDataTuple tupel in mygamessignal.Games)
                        {
                            try
                            {
                                RENRATROAdditionalGameData additionalGameData = (RENRATROAdditionalGameData)tupel.AdditionalGameData;
                                //load Map
                                additionalGameData.MapDescriptor = MapReader.ReadMap(zfMonoBehaviourSingleton<MessageManager>._.GameAssembly, JsonHelper.Deserialize<Dictionary<FactionType, int>>, additionalGameData.MapName);
                                Game game = GameLogicController.CreateNewGame(additionalGameData.GameType, additionalGameData.GameId, additionalGameData.TurnTimeInMinutes, additionalGameData.SortedPlayerNamePairs, additionalGameData.CustomGameTimeoutMode, additionalGameData.RankedGameTimeMode, additionalGameData.FireAndIceExpansion, additionalGameData.SelectionMode, additionalGameData.MapDescriptor, additionalGameData.KeepPassOrder, additionalGameData.UseMapScores, additionalGameData.RandomSeed);

                                ReloadMessageManager rmmanager = new ReloadMessageManager(false);
                                rmmanager.Game = game;
                                RepopulateGameByTurnsteps(glc, game, dummyMessageManager, tupel, rmmanager);

                                newlocalgames.Add(game);
                            }
                            catch (Exception e)
                            {
                                _GarvoVoLibs.Db.LogException(e.Message, e);
                            }
                        }


                        // AI games are created from their settings only, without replaying turn
                        // steps, and their game type is forced to AI.
                        foreach (TurnStepAdditionalDataTuple tupel in mygamessignal.GamesWithPlayerIsAi)
                        {
                            try
                            {
                                RENRATROAdditionalGameData additionalGameData = (RENRATROAdditionalGameData)tupel.AdditionalGameData;
                                //load Map
                                additionalGameData.MapDescriptor = MapReader.ReadMap(zfMonoBehaviourSingleton<MessageManager>._.GameAssembly, JsonHelper.Deserialize<Dictionary<FactionType, int>>, additionalGameData.MapName);
                                Game aigame = GameLogicController.CreateNewGame(additionalGameData.GameType, additionalGameData.GameId, additionalGameData.TurnTimeInMinutes, additionalGameData.SortedPlayerNamePairs, additionalGameData.CustomGameTimeoutMode, additionalGameData.RankedGameTimeMode, additionalGameData.FireAndIceExpansion, additionalGameData.SelectionMode, additionalGameData.MapDescriptor, additionalGameData.KeepPassOrder, additionalGameData.UseMapScores, additionalGameData.RandomSeed);
                                aigame.MetaGameInfos.GameType = GameType.AI;
                                newaigames.Add(aigame);
                            }
                            catch (Exception e)
                            {
                                _GarvoVoLibs.Db.LogException(e.Message, e);
                            }
                        }

                        zfMonoBehaviourSingleton<ServerTimeHolder>.Instance.Time = mygamessignal.ServerTime.ToUniversalTime();

                        zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id = mygamessignal.UserId;
                        Guid myuser = zfMonoBehaviourSingleton<garvoVoIdentityManager>._.garvoVoId;
                        // Drops ended games, then sorts with OrderByDescending on a bool so that
                        // games where it is this user's turn come first. For example, turn flags
                        // false, true, false are ordered true, false, false, and ties keep their
                        // original order.
                        newlocalgames = newlocalgames.Where(game => !game.MetaGameInfos.GameEnded).OrderByDescending(game => game.CurrentPlayer == myuser).ToList();

                        // assumes that local games in hotseat mode does only exist after they have been triggered, so on a reopen/reload call, previously ongoing hotseat games are lost.
                        var newResumedGames = new List<Game>();
                        // Hotseat games exist only locally, so they are read from allgames before
                        // it is overwritten.
                        foreach (Game game in allgames.Values)
                        {
                            if (game.MetaGameInfos.GameType == GameType.LocalHotSeat)
                                newResumedGames.Add(game);
                        }

                        // Ended and running games are refitted and written into allgames by id,
                        // replacing older copies. AI and hotseat games are passed to Fill in their
                        // own lists and are not stored here.
                        var newallgames = new List<Game>(newendedgames.Concat(newlocalgames));
                        foreach (Game game in newallgames)
                        {
                            RefitGame(game);
                            allgames[game.Id] = game;
                        }

                        var newEmptyCustomPlayerGamesToJoin = new List<NotifyCustomTwoPlayerGameCreated>();
                        foreach (var notification in chatThreadSignal.ChatThread.ChatMessages)
                        {
                            // Only notifications whose type name matches the custom two-player
                            // creation message and whose prefix equals this app's prefix are kept.
                            if (notification.Notification == null || notification.Notification.MessageType != "garvoVo.BaseLogic.garvoVoMessaging.NotifyCustomTwoPlayerGameCreated")
                                continue;
                            var customgamenotification = notification.Notification as NotifyCustomTwoPlayerGameCreated;
                            if (customgamenotification.GamePrefix != zfMonoBehaviourSingleton<ParameterHolder>._.Prefix)
                                continue;

                            newEmptyCustomPlayerGamesToJoin.Add(customgamenotification);
                        }

                        // Fill runs as a coroutine and receives all four lists plus the focus id.
                        StartCoroutine(Fill(newallgames, newResumedGames, newaigames, newEmptyCustomPlayerGamesToJoin, focusid));
                    });
            })
            .Always(delegate ()
            {
                // Always is attached to the games request, so the blocker hides once that request
                // settles, whether it succeeds or fails, without waiting for the notifications
                // request.
                zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock();
            });
        });
    }

    /// <summary>
    /// For a game whose flag is false, the dictionary data is copied into array and list forms,
    /// then the flag is set so later calls do nothing.
    /// </summary>
    protected override void RefitGame(Game txmgame)
    {
        if (!txmgame.DictionaryToListRefactoringBugFixed)
        {
            if (txmgame.RoundDescription != null && txmgame.RoundDescription.AdditionalActionCost != null)
            {
                // The array has 20 slots indexed by the resource type's integer value. A type at 3
                // with cost 2 sets slot 3 to 2, and untouched slots stay 0. A type value of 20 or
                // more would throw.
                txmgame.RoundDescription.AdditionalActionCostAsArray = new int[20];
                foreach (KeyValuePair<RessourceType, int> kvp in txmgame.RoundDescription.AdditionalActionCost)
                    txmgame.RoundDescription.AdditionalActionCostAsArray[(int)kvp.Key] = kvp.Value;
            }

            if (txmgame.Map != null && txmgame.Map.Fields != null)
            {
                txmgame.Map.FieldsAsList = new List<MapField>();
                // Fields are read by integer index from 0 to Count minus 1, so FieldsAsList order
                // matches field ids.
                for (int fieldId = 0; fieldId < txmgame.Map.Fields.Count; fieldId++)
                {
                    txmgame.Map.FieldsAsList.Add(txmgame.Map.Fields[fieldId]);
                }
            }

            // Set even when both sources were null, so a game is refitted at most once.
            txmgame.DictionaryToListRefactoringBugFixed = true;
        }
    }
}
