using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Connectivity;

namespace SelviTix.GeoData.Sentry.Reports
{
    /// <summary>
    /// Report parameters and summary details for an overlap test: the lines of TableOne that run along lines of TableTwo
    /// (TableOne itself when there is no TableTwo) within the gap tolerance.
    /// </summary>
    public class OverlapParametersFactory : ReportParametersFactory
    {
        private readonly LineToLineData data;

        public OverlapParametersFactory(LineToLineData data)
        {
            this.data = data;
        }

        public override ReportParameter[] CreateReportParameters()
        {
            return new List<ReportParameter>
            {
                new ReportParameter("Feature Class", data.TableOne.Name),
                new ReportParameter("Compared Feature Class", (data.TableTwo ?? data.TableOne).Name),
                new ReportParameter("Gap Tolerance", data.GapTolerance),
                AddReferenceColumns(data)
            }.ToArray();
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            geodatabase.GetTestInfo(data.TableOne.Name, out string dataset, out string netName);
            return new SummaryInfo(dataset, netName, data.TableOne.Name, "");
        }
    }
}
