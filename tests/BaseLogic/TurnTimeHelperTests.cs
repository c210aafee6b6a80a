using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using Xunit;

namespace Tests.BaseLogic
{
    public class TurnTimeHelperTests
    {
        private static readonly Guid A = Guid.NewGuid(), B = Guid.NewGuid();

        private static DummyGame Game(GameType type, RankedGameTimeMode mode) => new DummyGame
        {
            MetaGameInfos = new MetaGameInfos
            {
                GameType = type, RankedGameTimeMode = mode,
                TimeForTurn = TimeSpan.FromMinutes(10), AdditionalTimePerTurn = TimeSpan.FromMinutes(2)
            },
            NetworkGameInfos = new NetworkGameInfos { AdditionalGameData = new EmptyAdditionalGameData() }
        };

        private static void AssertNear(TimeSpan expected, TimeSpan actual) =>
            Assert.True(Math.Abs((expected - actual).TotalSeconds) < 5, $"expected ~{expected}, got {actual}");

        private static void AssertDueIn(DummyGame g, TimeSpan span)
        {
            AssertNear(span, g.MetaGameInfos.NextTurnDueTime - DateTime.UtcNow);
            Assert.Equal(g.MetaGameInfos.NextTurnDueTime.Ticks, g.NetworkGameInfos.AdditionalGameData.NextTurnDueTime);
        }

        [Fact]
        public void LinearModeGivesEveryTurnTheFullTime()
        {
            var g = Game(GameType.Ranked, RankedGameTimeMode.Linear);

            TurnTimeHelper.SetNextTurnDueTime(g, A, B);

            AssertDueIn(g, TimeSpan.FromMinutes(10));
        }

        [Fact]
        public void ChessClockUsesNextPlayersQuotaAndCreditsRemainingTimeCapped()
        {
            var g = Game(GameType.Casual, RankedGameTimeMode.ChessClock);
            var quotas = g.MetaGameInfos.PlayerTurnTimeQuotas;
            quotas[A] = TimeSpan.FromMinutes(5);
            quotas[B] = TimeSpan.FromMinutes(9);
            g.MetaGameInfos.NextTurnDueTime = DateTime.UtcNow + TimeSpan.FromMinutes(4);

            TurnTimeHelper.SetNextTurnDueTime(g, A, B);

            AssertDueIn(g, TimeSpan.FromMinutes(9));
            AssertNear(TimeSpan.FromMinutes(6), quotas[A]); // 4 left + 2 bonus

            TurnTimeHelper.SetNextTurnDueTime(g, B, A);

            AssertDueIn(g, quotas[A]);
            Assert.Equal(TimeSpan.FromMinutes(10), quotas[B]); // 9 left + 2 bonus, capped at 10
        }
    }
}
