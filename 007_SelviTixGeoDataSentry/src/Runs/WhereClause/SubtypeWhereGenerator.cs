/*
 * Reuses the coded-domain filter logic but takes the allowed values from a subtype domain.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    internal class SubtypeWhereGenerator : CodedDomainWhereGenerator
    {
        public SubtypeWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        protected override string[] GetValidValues(WhereClauseData data)
        {
            var subWhereData = (SubtypeData)data;
            // The values come from the session-wide geodatabase through SessionManager, not from
            // the Gdb passed to the constructor.
            return SessionManager.Instance.GeodatabaseManager.Db.Domains.GetSubtypeDomain(subWhereData.SubtypeDomainName).Values;
        }
    }
}
