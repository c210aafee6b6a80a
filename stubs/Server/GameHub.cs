// Stand-in for the game server's game hub (namespace Net.Net): what a client asks the server about its online games.
// No network: games (creation data, seats, turn steps) are the server's records (ServerStore, kind "games"), kept for
// the signed-in account; the server never plays a game, clients rebuild it from its turn steps. A game's chat
// lines are a record too (kind "chats").
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Statistics;
using garvoVo.BaseLogic.Profile;
using garvoVo.Logic.Base.garvoVoMessaging;
using Promises;

namespace Net.Net
{
    public class GameHub
    {
        public const string Games = "games", Waiting = "matchmaking", Matches = "matches", Chats = "chats";

        /// <summary>The game's chat lines so far.</summary>
        public Promise<ChatThreadSignal> RequestChatThreadForGame(GuidSignal game)
        {
            return Social.Answer(new ChatThreadSignal { ChatThread = ServerStore.Read<ChatThread>(Chats, game.Id) ?? new ChatThread { Id = game.Id.ToString() } });
        }

        /// <summary>A chat line written in a game, kept in the game's thread.</summary>
        public Promise<BoolSignal> ChatInGame(ChatInGameSignal signal)
        {
            signal.ChatThreadMessage.TimeUTC = DateTime.UtcNow;
            ServerStore.Change<ChatThread>(Chats, signal.GameId, thread =>
            {
                thread.Id = signal.GameId.ToString();
                thread.ChatMessages.Add(signal.ChatThreadMessage);
            });
            return Social.Answer(new BoolSignal(true));
        }

        /// <summary>Moves a finished game to the account's archive: it leaves the account's games.</summary>
        public Promise<BoolSignal> ArchiveGame(GuidSignal game)
        {
            bool added = false;
            Social.Me(a =>
            {
                added = !a.Archived.Contains(game.Id);
                Social.AddOnce(a.Archived, game.Id);
            });
            return Social.Answer(new BoolSignal(added));
        }

        /// <summary>A new online game: the creator is seated and in; each invited account gets an invitation.</summary>
        public Promise<GuidSignal> CreateCustomGame(CreateCustomGameSignal signal)
        {
            var game = new TurnStepAdditionalDataTuple
            {
                AdditionalGameData = signal.AdditionalGameData,
                CreatorId = ServerStore.SignedIn,
                AiPlayers = signal.AiPlayers,
                Accepted = { ServerStore.SignedIn }
            };
            ServerStore.Write(Games, game.AdditionalGameData.GameId, game);
            string creator = Social.Account(ServerStore.SignedIn).DisplayName;
            foreach (Guid invited in Humans(game).Where(id => id != game.CreatorId))
            {
                Social.Notify(invited, new NotifyCustomTwoPlayerGameCreated
                {
                    CreatorName = creator,
                    CreatorID = game.CreatorId,
                    GameId = game.AdditionalGameData.GameId,
                    GamePrefix = "renratro"
                });
            }
            return Social.Answer(new GuidSignal(game.AdditionalGameData.GameId));
        }

        /// <summary>An invited account joins the game, or turns it down: then the game is gone for every account.</summary>
        public Promise<BoolSignal> CustomGameReply(CustomGameReplySignal signal)
        {
            if (Record(signal.GameId) == null)
            {
                return Social.Answer(new BoolSignal(false));
            }
            if (signal.Accept)
            {
                ServerStore.Change<TurnStepAdditionalDataTuple>(Games, signal.GameId, g => Social.AddOnce(g.Accepted, ServerStore.SignedIn));
            }
            else
            {
                ServerStore.Delete(Games, signal.GameId);
            }
            return Social.Answer(new BoolSignal(signal.Accept));
        }

        /// <summary>
        /// Seats the account with one waiting for the same settings (the new game's id), or lets it wait (empty id); both
        /// seated accounts' searches end (the searcher's own earlier one with other settings too).
        /// </summary>
        public Promise<GuidSignal> MatchMake(CreateCustomGameSignal signal)
        {
            using (ServerStore.Lock())
            {
                CreateCustomGameSignal other = ServerStore.All<CreateCustomGameSignal>(Waiting).FirstOrDefault(w =>
                    w.AdditionalGameData.SortedPlayerNamePairs[0].Id != ServerStore.SignedIn
                    && w.Settings == signal.Settings);
                if (other == null)
                {
                    ServerStore.Write(Waiting, ServerStore.SignedIn, signal);
                    return Social.Answer(new GuidSignal(Guid.Empty));
                }
                Guid waiting = other.AdditionalGameData.SortedPlayerNamePairs[0].Id;
                ServerStore.Delete(Waiting, waiting);
                ServerStore.Delete(Waiting, ServerStore.SignedIn);
                ServerStore.Write(Matches, waiting, new GuidSignal(signal.AdditionalGameData.GameId));
                IAdditionalGameData data = signal.AdditionalGameData;
                data.SortedPlayerNamePairs.Insert(0, other.AdditionalGameData.SortedPlayerNamePairs[0]);
                var game = new TurnStepAdditionalDataTuple { AdditionalGameData = data, CreatorId = waiting, Accepted = { waiting, ServerStore.SignedIn } };
                ServerStore.Write(Games, data.GameId, game);
                return Social.Answer(new GuidSignal(data.GameId));
            }
        }

        /// <summary>The game another account seated the waiting account in (once), or an empty id.</summary>
        public Guid Matched()
        {
            GuidSignal match = ServerStore.Read<GuidSignal>(Matches, ServerStore.SignedIn);
            ServerStore.Delete(Matches, ServerStore.SignedIn);
            return match == null ? Guid.Empty : match.Id;
        }

        /// <summary>
        /// The moves of a turn: added to the game's turn steps (refused once the game has ended, e.g. given up meanwhile);
        /// a game that ended is kept as each player's replay.
        /// </summary>
        public Promise<BoolSignal> SendTurnStep(TurnStepSignal signal)
        {
            if (Record(signal.GameId)?.GameEnded == true)
            {
                return Social.Answer(new BoolSignal(false));
            }
            TurnStepAdditionalDataTuple game = ServerStore.Change<TurnStepAdditionalDataTuple>(Games, signal.GameId, g =>
            {
                g.TurnSteps.Add(signal.TurnStep);
                g.AdditionalGameData.NextTurnDueTime = signal.NextTurnDueTime;
                g.NextPlayer = signal.NextPlayer;
                g.GameEnded = signal.GameEnded;
            });
            if (signal.GameEnded)
            {
                Ratings.GameEnded(game, signal.Ranks);
                foreach (Guid player in Humans(game))
                {
                    ServerStore.Change<ServerAccount>(Social.Accounts, player, a => Social.AddOnce(a.Replays, signal.GameId));
                }
            }
            return Social.Answer(new BoolSignal(true));
        }

        /// <summary>
        /// The account's games it is in: running ones (apart: those where an AI took over its seat), ended ones it has
        /// not archived. A running game whose turn is overdue first gets its take-over step.
        /// </summary>
        public Promise<MyGamesAsTurnStepsReply> MyGamesAsTurnSteps(EmptySignal signal)
        {
            ServerAccount me = Social.Account(ServerStore.SignedIn);
            var reply = new MyGamesAsTurnStepsReply { ServerTime = DateTime.UtcNow, UserId = me.Id };
            foreach (TurnStepAdditionalDataTuple game in ServerStore.All<TurnStepAdditionalDataTuple>(Games).Where(g => g.Accepted.Contains(me.Id)).Select(TakeOverOverdueTurn))
            {
                if (!game.GameEnded)
                {
                    (TakenOver(game).Contains(me.Id) ? reply.GamesWithPlayerIsAi : reply.Games).Add(game);
                }
                else if (!me.Archived.Contains(game.AdditionalGameData.GameId))
                {
                    reply.UnarchivedEndedGames.Add(game);
                }
            }
            return Social.Answer(reply);
        }

        /// <summary>The replays the account keeps, each from its game's record.</summary>
        public Promise<List<GameReplayData>> Replays(EmptySignal signal)
        {
            var replays = new List<GameReplayData>();
            foreach (TurnStepAdditionalDataTuple game in Social.Account(ServerStore.SignedIn).Replays.Select(Record).Where(g => g != null))
            {
                var replay = new GameReplayData { GameId = game.AdditionalGameData.GameId, AdditionalGameData = game.AdditionalGameData, TurnSteps = game.TurnSteps, GameType = GameType.Replay };
                foreach (var seat in game.AdditionalGameData.SortedPlayerNamePairs)
                {
                    replay.PlayerOrder.Add(seat.Id);
                    replay.PlayerDict[seat.Id] = new ReplayPlayerInfo { Name = seat.Name, ProfilePic = seat.ImageUrl };
                }
                replays.Add(replay);
            }
            return Social.Answer(replays);
        }

        /// <summary>The game's record, or null when there is none.</summary>
        public TurnStepAdditionalDataTuple Record(Guid gameId)
        {
            return ServerStore.Read<TurnStepAdditionalDataTuple>(Games, gameId);
        }

        /// <summary>
        /// A running game past its turn's due time: an AI plays the player to move from here on (a take-over step, unless
        /// an AI plays that seat already); the game has no due time until its next turn sets one.
        /// </summary>
        private static TurnStepAdditionalDataTuple TakeOverOverdueTurn(TurnStepAdditionalDataTuple game)
        {
            long due = game.AdditionalGameData.NextTurnDueTime;
            if (game.GameEnded || due <= 0 || due > DateTime.UtcNow.Ticks)
            {
                return game;
            }
            return ServerStore.Change<TurnStepAdditionalDataTuple>(Games, game.AdditionalGameData.GameId, g =>
            {
                if (Humans(g).Contains(g.NextPlayer) && !TakenOver(g).Contains(g.NextPlayer))
                {
                    g.TurnSteps.Add(new TurnStep { Actions = { new NotifyAiTakeOverMessage { GameId = g.AdditionalGameData.GameId, GamePrefix = "renratro", PlayerId = g.NextPlayer } } });
                }
                g.AdditionalGameData.NextTurnDueTime = 0;
            });
        }

        private static IEnumerable<Guid> TakenOver(TurnStepAdditionalDataTuple game)
        {
            return game.TurnSteps.SelectMany(step => step.Actions).OfType<NotifyAiTakeOverMessage>().Select(m => m.PlayerId);
        }

        private static IEnumerable<Guid> Humans(TurnStepAdditionalDataTuple game)
        {
            return game.AdditionalGameData.SortedPlayerNamePairs.Select(p => p.Id).Where(id => !game.AiPlayers.Contains(id));
        }

        /// <summary>An account's statistics, from the ended games the server keeps.</summary>
        public Promise<StatisticsReplySignal> Statistics(GuidSignal account)
        {
            return Ratings.Statistics(account.Id);
        }
    }
}
