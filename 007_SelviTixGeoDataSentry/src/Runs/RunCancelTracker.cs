/*
 * Adapts a run to ICancelTracker, reporting cancellation only while the run's state is Stopping,
 * not once it has completed.
 */
using SelviTix.GeoData.Sentry.SpatialIndex;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Runs
{
    public class RunCancelTracker : ICancelTracker
    {
        private Run<RunData> _run;

        public RunCancelTracker(Run<RunData> run)
        {
            _run = run;
        }

        public bool IsCancelled()
        {
           return _run.State == RunState.Stopping;
        }
    }
}
