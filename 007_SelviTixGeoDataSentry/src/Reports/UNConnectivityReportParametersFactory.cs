/*
 * Builds report parameters and summary information for connectivity test data.
 * CreateReportParameters uses the junction layout, with four name and filter entries, when the
 * data type is JunctionToEdge, and the two-entry edge layout otherwise. Both layouts end with the
 * shared locator-column parameter. CreateSummaryInfo asks the geodatabase for the dataset and
 * network names of the first table.
 */
using System.Collections.Generic;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Connectivity;

namespace SelviTix.GeoData.Sentry.Reports
{
    internal class UNConnectivityReportParametersFactory : ReportParametersFactory
    {
        private readonly UNConnectivityTestData data;

        internal UNConnectivityReportParametersFactory(UNConnectivityTestData data)
        {
            this.data = data;
        }

        public override ReportParameter[] CreateReportParameters()
        {
            ReportParameter[] result;

            // Any type other than JunctionToEdge falls into the edge-only branch, which reads only
            // TableOne.
            if (data.TestDataType == Data.TestDataType.JunctionToEdge)
            {
                result = CreateJunctionParameters();
            }
            else
            {
                result = CreateEdgeParameters();
            }
            return result;
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            var presentationName = data.PresentationName;
            var featureClass = data.TableOne.Name;
            // GetTestInfo fills the dataset and network name through out parameters, looked up by
            // the first table's name.
            geodatabase.GetTestInfo(data.TableOne.Name, out var dataset, out var geometricNetworkName);
            // This test has no single column to report, so the summary column is left empty.
            var column = "";
            return new SummaryInfo(dataset, geometricNetworkName, featureClass, column);
        }

        private ReportParameter[] CreateEdgeParameters()
        {
            List<ReportParameter> parameters = new List<ReportParameter>
            {
                new ReportParameter("Edge Test Feature Class", data.TableOne.Name),
                new ReportParameter("Edge Test Filter", data.TableOne.WhereClause),

                AddReferenceColumns(data)
            };

            return parameters.ToArray();
        }

        /// <summary>
        /// The junction side comes from TableOne and the edge side from TableTwo, so TableTwo must
        /// be set for JunctionToEdge data or reading its Name throws.
        /// </summary>
        private ReportParameter[] CreateJunctionParameters()
        {
            List<ReportParameter> parameters = new List<ReportParameter>
            {
                new ReportParameter("Junction Feature Class", data.TableOne.Name),
                new ReportParameter("Junction Filter", data.TableOne.WhereClause),
                new ReportParameter("Edge Feature Class", data.TableTwo.Name),
                new ReportParameter("Edge Filter", data.TableTwo.WhereClause),
                
                AddReferenceColumns(data)
            };

            return parameters.ToArray();
        }
    }
}
