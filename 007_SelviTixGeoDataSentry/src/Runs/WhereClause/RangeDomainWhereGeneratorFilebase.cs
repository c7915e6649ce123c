/*
 * Builds a where clause that finds first-column values outside a range as column NOT between min
 * and max, adding an is NULL test when nulls are not allowed. When a domain name is set,
 * RangeDomainWhereUtil.SetMinAndMaxFromDomain is called with the geodatabase and data before any
 * bound is read.
 */
using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class RangeDomainWhereGeneratorFilebase : WhereGenerator
    {
        public RangeDomainWhereGeneratorFilebase(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        public override string GenerateWhereClause()
        {
            var rangeDomainData = (RangeDomainData)Data;

            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(rangeDomainData.DomainName))
            {
                RangeDomainWhereUtil.SetMinAndMaxFromDomain(Gdb, rangeDomainData);
            }

            if (rangeDomainData.IsDate)
            {


                // Dates are written as date '...' literals in the current culture's short date
                // format, with MaxDateConsideringToday as the upper bound.
                sb.Append(rangeDomainData.TableOne.Columns[0] + " NOT between date '" + rangeDomainData.MinDate.ToShortDateString() + "' and date '" +
                          rangeDomainData.MaxDateConsideringToday.ToShortDateString() + "'");
            }
            else
            {
                // BETWEEN includes both ends, so values equal to Min or Max are not matched.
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
