// Stand-in for the game server's client hubs (namespace Net.Net). There is no server: each hub keeps what it is sent
// in this process and answers at once; the online screens, which bring their calls with them, add theirs here.
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Social;
using Promises;

namespace Net.Net
{
    /// <summary>The server's social hub (friends, replays kept on the account).</summary>
    public static class Social
    {
        private static readonly HashSet<Guid> removedReplays = new HashSet<Guid>();

        /// <summary>The account no longer keeps the finished game's replay.</summary>
        public static Promise<BoolSignal> RemoveReplayFromAccount(RemoveReplayFromAccountSignal signal)
        {
            lock (removedReplays)
            {
                return Answer(new BoolSignal(removedReplays.Add(signal.GameId)));
            }
        }

        /// <summary>A friend request: no other account exists here, so it is never accepted.</summary>
        public static Promise<BoolSignal> PublishFriendRequest(FriendInfoSignal signal)
        {
            return Answer(new BoolSignal(false));
        }

        public static Promise<BoolSignal> RemoveFriend(GuidSignal signal)
        {
            return Answer(new BoolSignal(true));
        }

        public static Promise<BoolSignal> AnswerFriendRequest(AnswerFriendRequestSignal signal)
        {
            return Answer(new BoolSignal(signal.Accept));
        }

        /// <summary>An account's friends: no other account exists here.</summary>
        public static Promise<FriendInfosSignal> Friends(GuidSignal account)
        {
            return Answer(new FriendInfosSignal());
        }

        internal static Promise<T> Answer<T>(T reply)
        {
            var answer = new Deferred<T>();
            answer.Resolve(reply);
            return answer.Promise();
        }
    }
}
