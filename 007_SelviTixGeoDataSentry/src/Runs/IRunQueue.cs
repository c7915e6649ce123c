namespace SelviTix.GeoData.Sentry.Runs
{
    public delegate void RunQueueItemUpdate(QueueRun run);

    public delegate void RunQueueProgressUpdate(QueueRun run);

    /// <summary>
    /// A queue of report runs that are executed one after another.
    /// </summary>
    public interface IRunQueue
    {
        void Add(QueueRun run);

        void ExecuteSynchronous(QueueRun run);

        void Stop(int runQueueId);

        bool Contains(QueueRun run);

        QueueRun[] Runs { get; }

        event RunQueueItemUpdate ItemAddedEvent;

        event RunQueueItemUpdate ItemCompletedEvent;

        event RunQueueProgressUpdate ProgressUpdate;
    }
}
