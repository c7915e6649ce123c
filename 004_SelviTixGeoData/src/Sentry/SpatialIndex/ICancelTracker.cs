/*
 * Polled to learn whether the running operation has been cancelled.
 */
namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public interface ICancelTracker
    {
        bool IsCancelled();
    }
}
