using System;

namespace garvoVo.BaseLogic.MatchMaking
{
    [Serializable]
    public class PlayerIdNamePic
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}
