/*
 * Configures a duplicate-shape test on TableOne with the Duplicate kind. CreateRun hands this
 * object to a DuplicateRun, and reports use DuplicateReportParametersFactory in place of the base
 * WhereReportParametersFactory.
 */
using SelviTix.GeoData.Sentry.Reports;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports every feature of TableOne whose shape repeats another feature's shape.
    /// </summary>
    [Serializable]
    public class DuplicateTestData : TestData
    {
        /// <summary>
        /// Used when a suite is read back from XML; the table is set afterwards from the file.
        /// </summary>
        public DuplicateTestData()
            : base(TestDataType.Duplicate)
        {
        }

        public DuplicateTestData(TableTestData tableOne)
            : base(tableOne, TestDataType.Duplicate)
        {
        }

        public override TestRun CreateRun()
        {
            return new DuplicateRun(this);
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new DuplicateReportParametersFactory(this);
        }
    }
}
