/*
 * Adds a nullable progress value to a test run and creates ProgressManager instances that are
 * given SetProgress as a delegate, so they can update that value within a chosen range.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Runs
{
    public abstract class ProgressableTestRun : TestRun, ITestRunProgress
    {
        double? _progress;

        protected ProgressableTestRun(RunData data)
            : base(data)
        {

        }

        public double? Progress
        {
            get
            {
                return _progress;
            }
        }

        protected void SetProgress(double? progress = null)
        {
            _progress = progress;
        }

        public ProgressManager GetProgressManager(double minProgress, double maxProgress)
        {
            return new ProgressManager(minProgress, maxProgress, SetProgress);
        }

        public ProgressManager GetProgressManager(int maxProgress = 100)
        {
            // Starts from the current progress, or from 0 when none has been set yet.
            return new ProgressManager(Progress ?? 0, maxProgress, SetProgress);
        }

        public ProgressManager GetProgressManager(int incrementCount, int incrementIndex, int maxProgress = 100)
        {
            // With incrementCount 4, incrementIndex 1 and maxProgress 100, increment is 25, so the
            // manager spans 25 to 50; the double casts keep fractional slices such as 33.3.
            var increment = (double)maxProgress / (double)incrementCount;
            return new ProgressManager(increment * incrementIndex, increment * (incrementIndex + 1), SetProgress);
        }
    }
}
