/*
 * Configures a minimum-length test on the lines of TableOne; MinimumLengthRun receives this object
 * and reads MinimumLength from it.
 */
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Data.SpatialRelationship
{
    /// <summary>
    /// Reports the lines of TableOne shorter than MinimumLength.
    /// </summary>
    [Serializable]
    public class MinimumLengthTestData : TestData
    {
        public MinimumLengthTestData()
            : base(TestDataType.MinimumLength)
        {
        }

        public MinimumLengthTestData(TableTestData tableOne)
            : base(tableOne, TestDataType.MinimumLength)
        {
        }

        /// <summary>
        /// Stays 0 until set, also when a saved suite omits it.
        /// </summary>
        public double MinimumLength { get; set; }

        public override TestRun CreateRun()
        {
            return new MinimumLengthRun(this);
        }
    }
}
