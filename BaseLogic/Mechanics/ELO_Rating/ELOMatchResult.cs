using System;

namespace garvoVo.BaseLogic.Mechanics.ELO_Rating
{
    [Serializable]
    public class ELOMatchResult
    {
        public Guid AccountId { get; set; }
        public int RankingPointsOld { get; set; }
        public int RankingPoints { get; set; }
        public string RankName { get; set; }
    }
}
