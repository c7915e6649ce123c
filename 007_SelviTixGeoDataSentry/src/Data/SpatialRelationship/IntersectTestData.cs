/*
 * Configures a test on TableOne whose run, IntersectRun, receives this object and reads Filters
 * and UseTolerance from it.
 */
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports the features of TableOne that share no vertex with a feature of any filter.
    /// </summary>
    [Serializable]
    public class IntersectTestData : TestData
    {
        private ConnectivityFilter[] filters = new ConnectivityFilter[0];

        public IntersectTestData()
            : base(TestDataType.Intersect)
        {
        }

        public IntersectTestData(TableTestData tableOne, ConnectivityFilter[] filters)
            : base(tableOne, TestDataType.Intersect)
        {
            Filters = filters;
        }

        public ConnectivityFilter[] Filters
        {
            get { return filters; }
            // Null is stored as an empty array, so Filters is never null, also after the
            // parameterless constructor or the filters constructor with null.
            set { filters = value ?? new ConnectivityFilter[0]; }
        }

        /// <summary>
        /// False unless set; saved with the test like the other public properties.
        /// </summary>
        public bool UseTolerance { get; set; }

        public override TestRun CreateRun()
        {
            return new IntersectRun(this);
        }
    }
}
