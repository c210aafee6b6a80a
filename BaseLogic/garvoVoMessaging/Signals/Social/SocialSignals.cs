using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.Profile;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Social
{
    /// <summary>A friend request (or a friend's data).</summary>
    [Serializable]
    public class FriendInfoSignal : garvoVoMessageBase
    {
        public FriendInfo FriendInfo { get; set; }

        public FriendInfoSignal(FriendInfo friendInfo)
        {
            FriendInfo = friendInfo;
        }
    }

    /// <summary>The answer to another account's friend request.</summary>
    [Serializable]
    public class AnswerFriendRequestSignal : garvoVoMessageBase
    {
        public bool Accept { get; set; }
        public bool Block { get; set; }
        public Guid Id { get; set; }

        public AnswerFriendRequestSignal(bool accept, bool block, Guid id)
        {
            Accept = accept;
            Block = block;
            Id = id;
        }
    }

    /// <summary>An account's friends.</summary>
    [Serializable]
    public class FriendInfosSignal : garvoVoMessageBase
    {
        public List<FriendInfo> Friends { get; set; } = new List<FriendInfo>();
    }
}
