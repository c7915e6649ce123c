using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports the features of TableOne whose shape is null, empty, of zero length or area, or not simple.
    /// </summary>
    [Serializable]
    public class GeometryTestData : TestData
    {
        public GeometryTestData()
            : base(TestDataType.Geometry)
        {
        }

        public GeometryTestData(TableTestData tableOne)
            : base(tableOne, TestDataType.Geometry)
        {
        }

        public override TestRun CreateRun()
        {
            return new GeometryRun(this);
        }
    }
}
