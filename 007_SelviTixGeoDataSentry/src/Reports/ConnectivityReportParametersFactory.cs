/*
 * Turns connectivity test data into report parameters and summary info. The layout depends on
 * TestDataType: JunctionToEdge lists junction then edge tables, and every other type lists edge
 * tables followed by one entry per junction filter. Each filter entry shows whether the filter was
 * applied. Both layouts end with the reference-column entry from the base factory.
 */
namespace SelviTix.GeoData.Sentry.Reports
{
    using System.Collections.Generic;
    using SelviTix.GeoData.Common.DataAccess;
    using Data;
    using Data.Connectivity;

    internal class ConnectivityReportParametersFactory : ReportParametersFactory
    {
        private readonly ConnectivityTestData data;

        internal ConnectivityReportParametersFactory(ConnectivityTestData data)
        {
            this.data = data;
        }

        public override ReportParameter[] CreateReportParameters()
        {
            ReportParameter[] reportParameters;
            // Only JunctionToEdge gets the junction-first layout; every other TestDataType falls
            // through to the edge layout.
            if (data.TestDataType == TestDataType.JunctionToEdge)
            {
                reportParameters = CreateJunctionParameters();
            }
            else
            {
                reportParameters = CreateEdgeParameters();
            }

            return reportParameters;
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            _ = data.PresentationName;
            // The feature dataset and geometric network come from the geodatabase lookup on
            // TableOne's name. The column stays an empty string for these tests.
            geodatabase.GetTestInfo(data.TableOne.Name, out string featureDataset, out string geometricNetwork);
            string featureClass = data.TableOne.Name;
            string? column = "";
            return new SummaryInfo(featureDataset, geometricNetwork, featureClass, column);
        }

        private ReportParameter[] CreateEdgeParameters()
        {
            var parameters = new List<ReportParameter>
            {
                new("Edge Test Feature Class", data.TableOne.Name),
                new("Edge Test Filter", data.TableOne.WhereClause),
                new("Edge Flagged Feature Class", data.TableTwo.Name),
                new("Edge Flagged", data.TableTwo.WhereClause)
            };
            // Adds one Junction Filter(s) entry per filter, in Filters order. A filter with no
            // where clause shows only its table, and a valid one shows table and clause. One whose
            // Valid flag is false reads, for table Poles and clause TYPE=1, 'Poles where TYPE=1
            // was INVALID and not applied'.
            foreach (ConnectivityFilter connectivityFilter in data.Filters)
            {
                if (string.IsNullOrEmpty(connectivityFilter.WhereClause))
                {
                    parameters.Add(new ReportParameter("Junction Filter(s)", connectivityFilter.Table));
                }
                else if (connectivityFilter.Valid)
                {
                    parameters.Add(new ReportParameter("Junction Filter(s)",
                        connectivityFilter.Table + " where " + connectivityFilter.WhereClause));
                }
                else
                {
                    parameters.Add(new ReportParameter("Junction Filter(s)",
                        connectivityFilter.Table + " where " + connectivityFilter.WhereClause +
                        " was INVALID and not applied"));
                }
            }

            // The reference-column entry built by the base factory is added after all filter
            // entries, so it is always last.
            parameters.Add(AddReferenceColumns(data));
            return parameters.ToArray();
        }

        private ReportParameter[] CreateJunctionParameters()
        {
            // The junction layout has no per-filter entries; the reference-column entry follows
            // the four table entries.
            var parameters = new List<ReportParameter>
            {
                new("Junction Feature Class", data.TableOne.Name),
                new("Junction Filter", data.TableOne.WhereClause),
                new("Edge Feature Class", data.TableTwo.Name),
                new("Edge Filter", data.TableTwo.WhereClause),
                AddReferenceColumns(data)
            };
            return parameters.ToArray();
        }
    }
}
