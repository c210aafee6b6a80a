using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Social;
using Promises;

namespace Assets._GarvoVoLibs.Net.Net
{
    /// <summary>The company client library's social calls: each is sent to the server's social hub (stubs/Server stand-in).</summary>
    public static class Social
    {
        public static Promise<BoolSignal> PublishFriendRequest(FriendInfoSignal signal)
        {
            return global::Net.Net.Social.PublishFriendRequest(signal);
        }

        public static Promise<BoolSignal> RemoveFriend(GuidSignal signal)
        {
            return global::Net.Net.Social.RemoveFriend(signal);
        }

        public static Promise<BoolSignal> AnswerFriendRequest(AnswerFriendRequestSignal signal)
        {
            return global::Net.Net.Social.AnswerFriendRequest(signal);
        }

        public static Promise<BoolSignal> RemoveReplayFromAccount(RemoveReplayFromAccountSignal signal)
        {
            return global::Net.Net.Social.RemoveReplayFromAccount(signal);
        }

        public static Promise<BoolSignal> RemovePersistedNotification(RemovePersistedNotificationSignal signal)
        {
            return global::Net.Net.Social.RemovePersistedNotification(signal);
        }
    }
}
