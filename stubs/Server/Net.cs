// Stand-in for the game server's social hub (namespace Net.Net): accounts and their friends, the notifications kept for
// an account, the replays an account keeps. No network: each call reads and writes the server's records (ServerStore)
// for the signed-in account and answers at once.
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Social;
using garvoVo.BaseLogic.Profile;
using Promises;

namespace Net.Net
{
    /// <summary>An account as the server keeps it.</summary>
    public class ServerAccount
    {
        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        public List<string> Games { get; set; } = new List<string>();

        /// <summary>Accounts this one asked or accepted as friends (a friendship when both list each other).</summary>
        public List<Guid> Friends { get; set; } = new List<Guid>();
        public List<Guid> Archived { get; set; } = new List<Guid>();
        public List<Guid> Replays { get; set; } = new List<Guid>();
        public ChatThread Notifications { get; set; } = new ChatThread();
    }

    /// <summary>The server's social hub.</summary>
    public static class Social
    {
        public const string Accounts = "accounts";

        /// <summary>Registers the account (or signs it in again) under its name, as a player of the game prefix.</summary>
        public static void Register(Guid id, string displayName, string gamePrefix)
        {
            ServerStore.Change<ServerAccount>(Accounts, id, a =>
            {
                a.Id = id;
                a.DisplayName = displayName;
                AddOnce(a.Games, gamePrefix);
            });
            ServerStore.SignedIn = id;
        }

        public static ServerAccount Account(Guid id)
        {
            return ServerStore.Read<ServerAccount>(Accounts, id);
        }

        /// <summary>Changes the signed-in account's record.</summary>
        public static ServerAccount Me(Action<ServerAccount> change)
        {
            return ServerStore.Change(Accounts, ServerStore.SignedIn, change);
        }

        /// <summary>Asks another account for friendship.</summary>
        public static Promise<BoolSignal> PublishFriendRequest(FriendInfoSignal signal)
        {
            Guid other = signal.FriendInfo.garvoVoAccountID;
            bool known = Account(other) != null;
            if (known)
            {
                Me(a => AddOnce(a.Friends, other));
            }
            return Answer(new BoolSignal(known));
        }

        public static Promise<BoolSignal> RemoveFriend(GuidSignal signal)
        {
            Me(a => a.Friends.Remove(signal.Id));
            ServerStore.Change<ServerAccount>(Accounts, signal.Id, a => a.Friends.Remove(ServerStore.SignedIn));
            return Answer(new BoolSignal(true));
        }

        /// <summary>Accepting lists the asking account as a friend; rejecting drops its request.</summary>
        public static Promise<BoolSignal> AnswerFriendRequest(AnswerFriendRequestSignal signal)
        {
            if (signal.Accept)
            {
                Me(a => AddOnce(a.Friends, signal.Id));
            }
            else
            {
                ServerStore.Change<ServerAccount>(Accounts, signal.Id, a => a.Friends.Remove(ServerStore.SignedIn));
            }
            return Answer(new BoolSignal(signal.Accept));
        }

        /// <summary>The account's friends and open requests either way, with the games each plays.</summary>
        public static Promise<FriendInfosSignal> Friends(GuidSignal account)
        {
            List<ServerAccount> all = ServerStore.All<ServerAccount>(Accounts);
            ServerAccount me = all.First(a => a.Id == account.Id);
            var reply = new FriendInfosSignal();
            foreach (ServerAccount other in all.Where(a => me.Friends.Contains(a.Id) || a.Friends.Contains(me.Id)))
            {
                reply.Friends.Add(new FriendInfo
                {
                    garvoVoAccountID = other.Id,
                    DisplayName = other.DisplayName,
                    ProfilePicUrl = "",
                    AcceptedSelf = me.Friends.Contains(other.Id),
                    AcceptedOther = other.Friends.Contains(me.Id),
                    GamesInfo = new GamesInfo { Games = other.Games }
                });
            }
            return Answer(reply);
        }

        /// <summary>Keeps a notification for the account until it removes it.</summary>
        public static void Notify(Guid account, garvoVoNotification notification)
        {
            notification.MessageID = Guid.NewGuid();
            ServerStore.Change<ServerAccount>(Accounts, account, a => a.Notifications.ChatMessages.Add(
                new ChatThreadMessage { ChatThreadId = account.ToString(), TimeUTC = DateTime.UtcNow, Notification = notification }));
        }

        /// <summary>The notifications kept for the signed-in account.</summary>
        public static Promise<ChatThreadSignal> RequestNotificationsThreadForUser(StringSignal gamePrefix)
        {
            return Answer(new ChatThreadSignal { ChatThread = Account(ServerStore.SignedIn).Notifications });
        }

        public static Promise<BoolSignal> RemovePersistedNotification(RemovePersistedNotificationSignal signal)
        {
            int removed = 0;
            Me(a => removed = a.Notifications.ChatMessages.RemoveAll(m => m.Notification != null && m.Notification.MessageID == signal.MessageId));
            return Answer(new BoolSignal(removed > 0));
        }

        /// <summary>The account no longer keeps the finished game's replay.</summary>
        public static Promise<BoolSignal> RemoveReplayFromAccount(RemoveReplayFromAccountSignal signal)
        {
            bool removed = false;
            Me(a => removed = a.Replays.Remove(signal.GameId));
            return Answer(new BoolSignal(removed));
        }

        internal static void AddOnce<T>(List<T> list, T item)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }

        internal static Promise<T> Answer<T>(T reply)
        {
            var answer = new Deferred<T>();
            answer.Resolve(reply);
            return answer.Promise();
        }
    }
}
