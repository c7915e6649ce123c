/*
 * Turns a disconnected-edge test's settings into report content. CreateReportParameters lists the
 * test's filter tables and its reference columns. CreateSummaryInfo asks the geodatabase for the
 * dataset and network of the first table and packs them, with an empty filter, into a SummaryInfo.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Reports
{
    public class DisconnectedEdgeReportParametersFactory : ReportParametersFactory
    {
        private readonly DisconnectedEdgeTestData data;

        public DisconnectedEdgeReportParametersFactory(DisconnectedEdgeTestData DisconnectedEdgeTestData)
        {
            this.data = DisconnectedEdgeTestData;
        }

        public override ReportParameter[] CreateReportParameters()
        {
            List<ReportParameter> parameters = new List<ReportParameter>();
            // Joins the table of every filter with commas, so filters on A and B give "A, B" and
            // no filters give an empty string.
            string tables = string.Join(", ", data.Filters.Select(w => w.Table));
            parameters.Add(new ReportParameter("Feature Classes", tables));
            parameters.Add(AddReferenceColumns(data));
            return parameters.ToArray();
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            string testName = data.PresentationName;
            string tableName = data.TableOne.Name;

            string dataset, netName;
            geodatabase.GetTestInfo(data.TableOne.Name, out dataset, out netName);

            string whereClause = "";

            SummaryInfo summaryInfo = new SummaryInfo(dataset, netName, tableName, whereClause);
            return summaryInfo;
        }
    }
}
