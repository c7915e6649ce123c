/*
 * Holds the rows a test kept and its total error count, which Run.GetErrorResults fills in.
 */
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Runs
{
    public class Results
    {
        private ResultRow[] rows = new ResultRow[0];

        public int NumberOfErrors { get; set; } = 0;

        public ResultRow[] Rows
        {
            get { return rows; }
            set { rows = value; }
        }
    }
}
