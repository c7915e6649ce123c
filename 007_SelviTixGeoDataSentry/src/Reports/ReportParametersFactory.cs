/*
 * Abstract base for objects that turn test data into report parameters and a report summary.
 * Subclasses supply CreateReportParameters and CreateSummaryInfo. The nested ReportParameter pairs
 * a name with one or more values and joins them into a single comma-separated string. SummaryInfo
 * carries four strings that are set once through its constructor, and AddReferenceColumns is a
 * helper that subclasses share.
 */
using System.Text;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Reports
{
    public abstract class ReportParametersFactory
    {
        public class SummaryInfo
        {
            public string FeatureDataset { get; private set; }
            public string GeometricNetwork { get; private set; }
            public string FeatureClass { get; private set; }
            public string Column { get; private set; }

            public SummaryInfo(string featureDataset, string geometricNetwork, string featureClass, string column)
            {
                FeatureDataset = featureDataset;
                GeometricNetwork = geometricNetwork;
                FeatureClass = featureClass;
                Column = column;
            }
        }

        public class ReportParameter
        {
            readonly string name;
            readonly object[] values;

            public ReportParameter(string name, object[] values)
            {
                this.name = name;
                this.values = values;
            }

            /// <summary>
            /// A single value is wrapped in a one-element array, so a null value makes Value return
            /// an empty string rather than the placeholder message.
            /// </summary>
            public ReportParameter(string name, object value)
            {
                this.name = name;
                this.values = new object[] { value };
            }

            public string Name { get { return name; } }
            /// <summary>
            /// Returns a placeholder message when there are no values; otherwise it joins them with
            /// commas. A null first value gives empty text before the first comma, and later nulls
            /// append nothing, so {null, 3, "a"} gives ",3,a".
            /// </summary>
            public string Value
            {
                get
                {
                    if (values == null || values.Length == 0)
                    {
                        return "No value present for Report.";
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder("");
                        if (values[0] != null)
                        {
                            sb = new StringBuilder(values[0].ToString());
                        } 
                        for (int i = 1; i < values.Length; i++)
                        {
                            sb.Append(",");
                            sb.Append(values[i]);
                        }
                        return sb.ToString();
                    }
                }
            }
        }

        public abstract ReportParameter[] CreateReportParameters();
        public abstract SummaryInfo CreateSummaryInfo(ILhGeodatabase geodatabase);

        /// <summary>
        /// Builds the "Locator Columns" parameter from the first table's reference columns, so
        /// every subclass lists it in the same way.
        /// </summary>
        protected static ReportParameter AddReferenceColumns(TestData data)
        {
            return new ReportParameter("Locator Columns", data.TableOne.ReferenceColumns);
        }
    }
}
