namespace garvoVo.BaseLogic.ParallelLib.Threading.Tasks
{
    /// <summary>A value shared by reference between the partitions of a parallel loop.</summary>
    internal class Shared<T>
    {
        internal T Value;
    }
}
