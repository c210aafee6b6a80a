// Stand-in for the game server's game hub (namespace Net.Net): what a client asks the server about its online games.
// There is no server: the hub keeps each game's chat lines and the archived game ids in this process.
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Statistics;
using garvoVo.BaseLogic.Profile;
using Promises;

namespace Net.Net
{
    public class GameHub
    {
        private readonly Dictionary<Guid, ChatThread> chats = new Dictionary<Guid, ChatThread>();
        private readonly HashSet<Guid> archived = new HashSet<Guid>();

        /// <summary>The game's chat lines so far.</summary>
        public Promise<ChatThreadSignal> RequestChatThreadForGame(GuidSignal game)
        {
            lock (chats)
            {
                ChatThread thread = Thread(game.Id);
                var copy = new ChatThread { Id = thread.Id, ChatMessages = new List<ChatThreadMessage>(thread.ChatMessages) };
                return Social.Answer(new ChatThreadSignal { ChatThread = copy });
            }
        }

        /// <summary>A chat line written in a game.</summary>
        public Promise<BoolSignal> ChatInGame(ChatInGameSignal signal)
        {
            lock (chats)
            {
                Thread(signal.GameId).ChatMessages.Add(signal.ChatThreadMessage);
            }
            return Social.Answer(new BoolSignal(true));
        }

        /// <summary>Moves a finished game to the account's archive.</summary>
        public Promise<BoolSignal> ArchiveGame(GuidSignal game)
        {
            lock (archived)
            {
                return Social.Answer(new BoolSignal(archived.Add(game.Id)));
            }
        }

        /// <summary>An account's statistics: the server keeps them, and there is no server, so the request fails.</summary>
        public Promise<StatisticsReplySignal> Statistics(GuidSignal account)
        {
            var reply = new Deferred<StatisticsReplySignal>();
            reply.Reject(new Exception("No server: the statistics of " + account.Id + " are kept online."));
            return reply.Promise();
        }

        private ChatThread Thread(Guid gameId)
        {
            ChatThread thread;
            if (!chats.TryGetValue(gameId, out thread))
            {
                thread = new ChatThread { Id = gameId.ToString() };
                chats[gameId] = thread;
            }
            return thread;
        }
    }
}
