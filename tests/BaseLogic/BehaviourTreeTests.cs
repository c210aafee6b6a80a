using System.Collections.Generic;
using garvoVo.BaseLogic.AI;
using Xunit;

namespace Tests.BaseLogic
{
    public class BehaviourTreeTests
    {
        private static AIAction Step(List<string> log, string name, AIResponse result) =>
            new AIAction(_ => { log.Add(name); return result; });

        [Fact]
        public void SequenceStopsAtFirstFailure()
        {
            var log = new List<string>();
            var seq = new AISequence(new List<IAIComponent>
            {
                Step(log, "a", AIResponse.Success), Step(log, "b", AIResponse.Failure), Step(log, "c", AIResponse.Success)
            });

            Assert.Equal(AIResponse.Failure, seq.Execute());
            Assert.Equal(new[] { "a", "b" }, log);
        }

        [Fact]
        public void SelectorStopsAtFirstSuccess()
        {
            var log = new List<string>();
            var sel = new AISelector(new List<IAIComponent>
            {
                Step(log, "a", AIResponse.Failure), Step(log, "b", AIResponse.Success), Step(log, "c", AIResponse.Failure)
            });

            Assert.Equal(AIResponse.Success, sel.Execute());
            Assert.Equal(new[] { "a", "b" }, log);
        }

        [Fact]
        public void ContextIsHandedDownToChildrenWithoutOne()
        {
            var seen = new List<object[]>();
            AIAction Record(object param, object ctx = null) =>
                new AIAction(args => { seen.Add(args); return AIResponse.Failure; }, param, ctx);

            var tree = new AISequence(new List<IAIComponent>
            {
                new AISelector(new List<IAIComponent> { Record("p1"), Record("p2", "own") })
            }, "ctx");

            tree.Execute();

            Assert.Equal(new object[] { "p1", "ctx" }, seen[0]);
            Assert.Equal(new object[] { "p2", "own" }, seen[1]);
        }
    }
}
