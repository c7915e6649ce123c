/*
 * Hands a report to the given formatter, which does all of the writing; the writer keeps no state.
 */
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Reports
{
    public class ReportWriter
    {
        public ReportWriter()
        {
        }

        public void Write(AbstractReportFormatter formatter, Report report)
        {
            formatter.Write(report);
        }
    }
}
