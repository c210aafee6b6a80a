using System;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.RENRATRO.Model
{
    [Serializable]
    public class Statistics : IGameStatistics
    {
        public Statistics()
        {
        }

        public Statistics(IGameStatistics other)
        {
            PlayedMatches = other.PlayedMatches;
            WonMatches = other.WonMatches;
            LostMatches = other.LostMatches;
            PlayedFriendlyMatches = other.PlayedFriendlyMatches;
            WonFriendlyMatches = other.WonFriendlyMatches;
            LostFriendlyMatches = other.LostFriendlyMatches;
            HighestELOScore = other.HighestELOScore;
            CurrentELOScore = other.CurrentELOScore;
        }

        public int PlayedMatches { get; set; }
        public int WonMatches { get; set; }
        public int LostMatches { get; set; }
        public int PlayedFriendlyMatches { get; set; }
        public int WonFriendlyMatches { get; set; }
        public int LostFriendlyMatches { get; set; }
        public int HighestELOScore { get; set; }
        public int CurrentELOScore { get; set; }

        /// <summary>A new statistics with the summed counts; the ELO scores are the higher ones.</summary>
        public IGameStatistics Combine(IGameStatistics first, IGameStatistics second)
        {
            return new Statistics
            {
                PlayedMatches = first.PlayedMatches + second.PlayedMatches,
                WonMatches = first.WonMatches + second.WonMatches,
                LostMatches = first.LostMatches + second.LostMatches,
                PlayedFriendlyMatches = first.PlayedFriendlyMatches + second.PlayedFriendlyMatches,
                WonFriendlyMatches = first.WonFriendlyMatches + second.WonFriendlyMatches,
                LostFriendlyMatches = first.LostFriendlyMatches + second.LostFriendlyMatches,
                HighestELOScore = Math.Max(first.HighestELOScore, second.HighestELOScore),
                CurrentELOScore = Math.Max(first.CurrentELOScore, second.CurrentELOScore)
            };
        }
    }
}
