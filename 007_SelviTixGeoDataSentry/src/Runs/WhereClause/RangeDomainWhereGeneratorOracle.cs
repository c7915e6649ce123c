/*
 * Builds a where clause that finds first-column values outside a range with NOT between, adding an
 * is NULL test when nulls are not allowed, since a null compared with BETWEEN is never true. When
 * a domain name is set, RangeDomainWhereUtil.SetMinAndMaxFromDomain is called before any bound is
 * read.
 */
using System.Globalization;
using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class RangeDomainWhereGeneratorOracle : WhereGenerator
    {
        public RangeDomainWhereGeneratorOracle(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        public override string GenerateWhereClause()
        {
            var rangeDomainData = (RangeDomainData)Data;

            if (!string.IsNullOrEmpty(rangeDomainData.DomainName))
            {
                RangeDomainWhereUtil.SetMinAndMaxFromDomain(Gdb, rangeDomainData);
            }

            var sb = new StringBuilder();
            if (rangeDomainData.IsDate)
            {
                // Dates are formatted with the invariant culture as MM/dd/yyyy to match the
                // TO_DATE mask, so the machine's regional settings do not change the text; the
                // upper bound comes from MaxDateConsideringToday.
                var minstr = string.Format("TO_DATE('{0}','MM/DD/YYYY')", rangeDomainData.MinDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                var maxstr = string.Format("TO_DATE('{0}','MM/DD/YYYY')", rangeDomainData.MaxDateConsideringToday.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                sb.Append(rangeDomainData.TableOne.Columns[0] + " NOT between " + minstr  + " and " + maxstr);
            }
            else
            {
                sb.Append(rangeDomainData.TableOne.Columns[0] + " NOT between " + rangeDomainData.Min + " and " + rangeDomainData.Max);
            }
            if (!rangeDomainData.AllowNull)
            {
                sb.Append(" OR " + rangeDomainData.TableOne.Columns[0] + " is NULL");
            }
            return sb.ToString();
        }
    }
}
