/*
 * Empty class holding no data, with only a parameterless constructor.
 */
namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    class ErrorResult
    {
        public ErrorResult()
        { }
    }
}
