/*
 * For objects that expose a RectangleD for the spatial index.
 */
namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public interface IHasRect
    {
        RectangleD Rectangle { get; }
    }
}
