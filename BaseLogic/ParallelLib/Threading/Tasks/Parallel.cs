using System;

namespace garvoVo.BaseLogic.ParallelLib.Threading.Tasks
{
    /// <summary>Parallel loops; on this runtime the framework's own Parallel does the work.</summary>
    public static class Parallel
    {
        public static void For(int fromInclusive, int toExclusive, Action<int> body)
        {
            System.Threading.Tasks.Parallel.For(fromInclusive, toExclusive, body);
        }
    }
}
