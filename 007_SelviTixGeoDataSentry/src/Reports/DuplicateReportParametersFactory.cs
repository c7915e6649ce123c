/*
 * Turns a duplicate test's settings into report content: the table name and its where clause
 * become parameters beside the reference columns, and the summary uses the dataset and network
 * that the geodatabase reports for that table.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Utilities;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.Reports
{
    public class DuplicateReportParametersFactory : ReportParametersFactory
    {
        private readonly DuplicateTestData data;

        public DuplicateReportParametersFactory(DuplicateTestData duplicateTestData)
        {
            this.data = duplicateTestData;
        }

        public override ReportParameter[] CreateReportParameters()
        {
            // Parameters appear in the report in this order: table, its filter, then the reference
            // columns.
            return new List<ReportParameter>()
            {
                new ReportParameter("Feature Class", data.TableOne.Name),
                new ReportParameter("Filter", data.TableOne.WhereClause),
                AddReferenceColumns(data)
            }.ToArray();
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            string testName = data.PresentationName;
            string tableName = data.TableOne.Name;

            string dataset, netName;
            geodatabase.GetTestInfo(data.TableOne.Name, out dataset, out netName);

            // The summary carries an empty filter even though the parameters above show the
            // table's where clause.
            string whereClause = "";

            SummaryInfo summaryInfo = new SummaryInfo(dataset, netName, tableName, whereClause);
            return summaryInfo;
        }
    }
}
