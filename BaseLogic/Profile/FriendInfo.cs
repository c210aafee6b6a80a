using System;
using System.Collections.Generic;

namespace garvoVo.BaseLogic.Profile
{
    /// <summary>The games an account plays (by game prefix, e.g. "renratro").</summary>
    [Serializable]
    public class GamesInfo
    {
        public List<string> Games { get; set; } = new List<string>();
    }

    /// <summary>A friend of the signed-in account: a friendship is made when both sides accepted it.</summary>
    [Serializable]
    public class FriendInfo
    {
        public Guid garvoVoAccountID { get; set; }
        public string DisplayName { get; set; }
        public string ProfilePicUrl { get; set; }
        public bool AcceptedOther { get; set; }
        public bool AcceptedSelf { get; set; }
        public bool IsAI { get; set; }
        public GamesInfo GamesInfo { get; set; } = new GamesInfo();
    }

    /// <summary>The signed-in account's profile.</summary>
    [Serializable]
    public class garvoVoAccountInfo
    {
        public Guid garvoVoId { get; set; }
        public string DisplayName { get; set; }
        public string ProfilePicUrl { get; set; }
    }
}
