/*
 * Returns the first table's stored where clause unchanged, so the check runs the supplied text as
 * it is, with no null handling added.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class CustomQueryWhereGenerator : WhereGenerator
    {
        public CustomQueryWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        public override string GenerateWhereClause()
        {
            return Data.TableOne.WhereClause;
        }
    }
}
