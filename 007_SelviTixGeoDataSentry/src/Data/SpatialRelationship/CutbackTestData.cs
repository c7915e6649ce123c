using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports each vertex of a line in TableOne where the line turns back at an angle below MinimumAngle degrees.
    /// </summary>
    [Serializable]
    public class CutbackTestData : TestData
    {
        public CutbackTestData()
            : base(TestDataType.Cutback)
        {
        }

        public CutbackTestData(TableTestData tableOne)
            : base(tableOne, TestDataType.Cutback)
        {
        }

        public double MinimumAngle { get; set; }

        public override TestRun CreateRun()
        {
            return new CutbackRun(this);
        }
    }
}
