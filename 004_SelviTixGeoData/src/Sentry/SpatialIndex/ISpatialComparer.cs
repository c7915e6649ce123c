/*
 * Given a shape and candidate index features, returns the long values it reports as errors.
 */
using ArcGIS.Core.Geometry;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public interface ISpatialComparer
    {
        IEnumerable<long> FindErrors(Geometry shape, IEnumerable<IndexFeature> candidateFeatures);
    }
}
