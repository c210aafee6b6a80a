using System.Collections.Concurrent;

namespace garvoVo.BaseLogic.Concurrent
{
    /// <summary>Thread-safe FIFO queue (Enqueue, TryDequeue, IsEmpty); the framework's ConcurrentQueue does the work.</summary>
    public class MonoConcurrentQueue<T> : ConcurrentQueue<T>
    {
    }
}
