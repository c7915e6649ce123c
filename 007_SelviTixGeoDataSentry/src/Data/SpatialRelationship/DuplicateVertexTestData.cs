using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports the lines of TableOne with two consecutive vertices within the XY tolerance.
    /// </summary>
    [Serializable]
    public class DuplicateVertexTestData : TestData
    {
        public DuplicateVertexTestData()
            : base(TestDataType.DuplicateVertex)
        {
        }

        public DuplicateVertexTestData(TableTestData tableOne)
            : base(tableOne, TestDataType.DuplicateVertex)
        {
        }

        public override TestRun CreateRun()
        {
            return new DuplicateVertexRun(this);
        }
    }
}
