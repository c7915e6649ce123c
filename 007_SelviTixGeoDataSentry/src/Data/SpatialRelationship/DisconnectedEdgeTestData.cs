/*
 * Holds the connectivity filters and the tolerance flag of a disconnected-edge test, and hands
 * itself to DisconnectedEdgeRun for the run and to DisconnectedEdgeReportParametersFactory for the
 * report.
 */
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Reports;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports the features of the filters' classes whose start and end vertices touch no other
    /// feature of those classes. TableOne only carries the reported columns.
    /// </summary>
    [Serializable]
    public class DisconnectedEdgeTestData : TestData
    {
        private ConnectivityFilter[] filters = new ConnectivityFilter[0];

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to create the object.
        /// </summary>
        public DisconnectedEdgeTestData()
            : base(TestDataType.DisconnectedEdge)
        {
        }

        public DisconnectedEdgeTestData(TableTestData tableOne)
            : base(tableOne, TestDataType.DisconnectedEdge)
        {
        }

        public DisconnectedEdgeTestData(TableTestData tableOne, ConnectivityFilter[] filters)
            : this(tableOne)
        {
            // Setting this through the property means a null filters argument also becomes an
            // empty array.
            Filters = filters;
        }

        public ConnectivityFilter[] Filters
        {
            get { return filters; }
            // Null is stored as an empty array, so Filters never returns null and callers can
            // iterate it without a check.
            set { filters = value ?? new ConnectivityFilter[0]; }
        }

        public bool UseTolerance { get; set; }

        public override TestRun CreateRun()
        {
            return new DisconnectedEdgeRun(this);
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new DisconnectedEdgeReportParametersFactory(this);
        }
    }
}
