/*
 * Builds report parameters and summary information for valence test data. There is only a junction
 * layout: the first table's name and filter, followed by the shared locator columns. The summary
 * takes the dataset and network names from a geodatabase lookup on that same table and leaves the
 * column empty.
 */
using System.Collections.Generic;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Connectivity;

namespace SelviTix.GeoData.Sentry.Reports
{
    internal class ValenceReportParametersFactory : ReportParametersFactory
    {
        private readonly ValenceTestData data;

        internal ValenceReportParametersFactory(ValenceTestData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Always uses the junction layout; the data's type is never checked here.
        /// </summary>
        public override ReportParameter[] CreateReportParameters()
        {
            return CreateJunctionParameters();
        }

        private ReportParameter[] CreateJunctionParameters()
        {
            List<ReportParameter> parameters = new List<ReportParameter>
            {
                new ReportParameter("Junction Feature Class", data.TableOne.Name),
                new ReportParameter("Junction Filter", data.TableOne.WhereClause),

                AddReferenceColumns(data)
            };

            return parameters.ToArray();
        }

        public override SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase)
        {
            var presentationName = data.PresentationName;
            var featureClass = data.TableOne.Name;
            // The dataset and network name come back through out parameters, looked up by the
            // junction table's name.
            geodatabase.GetTestInfo(data.TableOne.Name, out var dataset, out var geometricNetworkName);
            var column = "";
            return new SummaryInfo(dataset, geometricNetworkName, featureClass, column);
        }
    }
}
