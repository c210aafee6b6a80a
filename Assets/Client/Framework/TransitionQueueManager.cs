/// <summary>
/// The name some commands use for the screen-transition queue: the same scene object as zfTransitionQueueManager,
/// so TransitionQueueManager.Instance.Play(...) queues on the one queue.
/// </summary>
public static class TransitionQueueManager
{
    public static zfTransitionQueueManager Instance
    {
        get { return zfTransitionQueueManager.Instance; }
    }

    public static zfTransitionQueueManager _
    {
        get { return zfTransitionQueueManager.Instance; }
    }
}
