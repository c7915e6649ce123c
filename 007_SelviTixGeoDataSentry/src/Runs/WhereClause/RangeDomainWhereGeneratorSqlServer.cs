/*
 * Builds a where clause that finds first-column values outside a range with NOT between, adding an
 * is NULL test when nulls are not allowed. When a domain name is set,
 * RangeDomainWhereUtil.SetMinAndMaxFromDomain is called with the geodatabase and data before any
 * bound is read.
 */
using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class RangeDomainWhereGeneratorSqlServer : WhereGenerator
    {
        public RangeDomainWhereGeneratorSqlServer(ILhGeodatabase geodatabase, WhereClauseData data)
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
                // Dates are quoted strings in the current culture's short date format, so their
                // text follows the machine's regional settings.
                sb.Append(rangeDomainData.TableOne.Columns[0] + " NOT between '" + rangeDomainData.MinDate.ToShortDateString() + "' and '" +
                          rangeDomainData.MaxDateConsideringToday.ToShortDateString() + "'");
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
