// Stand-in for the game server's statistics: from the ended online games it holds (each seat's rank, kept when the last
// turn step arrives) it counts an account's played, won and lost games, ranked (matchmaking: a ranked time mode) and
// friendly (custom games: NotRanked), and rates its ranked games by the usual Elo rule: expected score
// 1 / (1 + 10^((opponent - own) / 400)), K = 32, each opponent one pairing.
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.TurnSteps;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Statistics;
using garvoVo.Logic.RENRATRO.Model;
using Promises;

namespace Net.Net
{
    /// <summary>An ended game's result as the server keeps it: each seat's rank (1 = first) and the AI seats.</summary>
    [Serializable]
    public class GameResult
    {
        public Guid GameId { get; set; }
        public bool Ranked { get; set; }
        public DateTime Ended { get; set; }
        public Dictionary<Guid, int> Ranks { get; set; } = new Dictionary<Guid, int>();
        public List<Guid> AiPlayers { get; set; } = new List<Guid>();
    }

    public static class Ratings
    {
        public const string Results = "results";
        public const int StartELO = 1000, K = 32;

        /// <summary>Keeps the result of a game whose last turn step arrived, with the ranks its client sent.</summary>
        public static void GameEnded(TurnStepAdditionalDataTuple game, Dictionary<Guid, int> ranks)
        {
            ServerStore.Write(Results, game.AdditionalGameData.GameId, new GameResult
            {
                GameId = game.AdditionalGameData.GameId, Ranked = game.AdditionalGameData.RankedGameTimeMode != RankedGameTimeMode.NotRanked, Ended = DateTime.UtcNow,
                Ranks = ranks ?? new Dictionary<Guid, int>(), AiPlayers = game.AiPlayers
            });
        }

        /// <summary>The account's statistics from every ended game the server keeps; fails while the server cannot be reached.</summary>
        public static Promise<StatisticsReplySignal> Statistics(Guid account)
        {
            return IfReachable(() => new StatisticsReplySignal { GameStatistics = Of(account, ServerStore.All<GameResult>(Results)) });
        }

        /// <summary>The server's answer, or a failure while the server cannot be reached.</summary>
        internal static Promise<T> IfReachable<T>(Func<T> answer)
        {
            var reply = new Deferred<T>();
            if (ServerStore.Reachable)
            {
                reply.Resolve(answer());
            }
            else
            {
                reply.Reject(new Exception("The server cannot be reached."));
            }
            return reply.Promise();
        }

        /// <summary>The account's statistics from the results, taken in the order the games ended.</summary>
        public static Statistics Of(Guid account, IEnumerable<GameResult> results)
        {
            var statistics = new Statistics { CurrentELOScore = StartELO, HighestELOScore = StartELO };
            var elo = new Dictionary<Guid, double>();
            foreach (GameResult game in results.OrderBy(r => r.Ended))
            {
                if (game.Ranked)
                {
                    Rate(game, elo);
                }
                int rank;
                if (!game.Ranks.TryGetValue(account, out rank))
                {
                    continue;
                }
                bool won = rank == 1;
                if (game.Ranked)
                {
                    statistics.PlayedMatches++;
                    statistics.WonMatches += won ? 1 : 0;
                    statistics.LostMatches += won ? 0 : 1;
                    statistics.CurrentELOScore = (int)Math.Round(elo[account]);
                    statistics.HighestELOScore = Math.Max(statistics.HighestELOScore, statistics.CurrentELOScore);
                }
                else
                {
                    statistics.PlayedFriendlyMatches++;
                    statistics.WonFriendlyMatches += won ? 1 : 0;
                    statistics.LostFriendlyMatches += won ? 0 : 1;
                }
            }
            return statistics;
        }

        /// <summary>Each human seat's new rating: the sum of its pairings with every other seat (an AI keeps the start rating).</summary>
        private static void Rate(GameResult game, Dictionary<Guid, double> elo)
        {
            Func<Guid, double> rating = id => elo.TryGetValue(id, out double r) && !game.AiPlayers.Contains(id) ? r : StartELO;
            var change = new Dictionary<Guid, double>();
            foreach (Guid player in game.Ranks.Keys.Where(id => !game.AiPlayers.Contains(id)))
            {
                change[player] = game.Ranks.Where(o => o.Key != player).Sum(o =>
                {
                    double score = game.Ranks[player] < o.Value ? 1 : game.Ranks[player] == o.Value ? 0.5 : 0;
                    return K * (score - 1 / (1 + Math.Pow(10, (rating(o.Key) - rating(player)) / 400)));
                });
            }
            foreach (var c in change)
            {
                elo[c.Key] = rating(c.Key) + c.Value;
            }
        }
    }
}
