/*
 * Builds the report parameters and summary line that TestData uses unless a subclass overrides it.
 * The parameters list TableOne's name, columns and where clause, then TableTwo's name and columns
 * when it is set, and the reference columns last. The summary uses the dataset and network name
 * the geodatabase reports for TableOne.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Reports
{
    /// <summary>
    /// Report parameters and summary details of a test on its first table (and the related table
    /// of a relationship test).
    /// </summary>
    public class WhereReportParametersFactory : ReportParametersFactory
    {
        private readonly TestData data;

        public WhereReportParametersFactory(TestData data)
        {
            this.data = data;
        }

        public override ReportParameter[] CreateReportParameters()
        {
            var parameters = new List<ReportParameter>
            {
                new ReportParameter("Table", data.TableOne.Name),
                new ReportParameter("Columns", data.TableOne.Columns),
                new ReportParameter("Where Clause", data.TableOne.WhereClause)
            };
            // One-table tests skip these two entries, so the reference columns stay last either
            // way.
            if (data.TableTwo != null)
            {
                parameters.Add(new ReportParameter("Related Table", data.TableTwo.Name));
                parameters.Add(new ReportParameter("Related Columns", data.TableTwo.Columns));
            }
            parameters.Add(AddReferenceColumns(data));
            return parameters.ToArray();
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            geodatabase.GetTestInfo(data.TableOne.Name, out string dataset, out string netName);
            // Columns are joined without spaces, so Name and Type give "Name,Type".
            return new SummaryInfo(dataset, netName, data.TableOne.Name, string.Join(",", data.TableOne.Columns));
        }
    }
}
