/*
 * Compares itself with another T and exposes an integer Grid value.
 */
namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public interface ISimilar<T>
    {
        bool Similar(T obj);

        int Grid { get; }
    }
}
