using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Creates the subtype dependency tests of one dataset.
    /// </summary>
    internal interface ISubtypeDependencyFactory
    {
        SubtypeDependencyData[] CreateData(LhDataset lhDataset);
    }
}
