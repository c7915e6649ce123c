using System;
using System.IO;
using SelviTix.GeoData.Sentry.Reports;

namespace SelviTix.GeoData.Sentry.Data
{
    /// <summary>
    /// A finished queue run to be written out. Location is the run's own folder,
    /// RunQueueData.Location\Id, where the run already keeps its CSV and .data folders; the
    /// formatters write their files there, and the run's ReportUrl names its index page.
    /// </summary>
    public class Report
    {
        public Report(QueueRunResult runResult)
        {
            RunResult = runResult;
            var data = (RunQueueData)runResult.Data;
            Location = Path.Combine(data.Location, data.Id);
            Date = runResult.RunDate;
            runResult.ReportUrl = Path.Combine(Location, HtmlReportFormatter.IndexFilename);
        }

        public QueueRunResult RunResult { get; }

        public string Location { get; }

        public DateTime Date { get; }
    }
}
