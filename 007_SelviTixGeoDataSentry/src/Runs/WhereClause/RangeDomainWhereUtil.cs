/*
 * Copies the bounds of a named range domain from the geodatabase into RangeDomainData, choosing
 * the date or the numeric fields by the domain's type.
 */
using System;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    internal class RangeDomainWhereUtil
    {
        #region Methods

        internal static void SetMinAndMaxFromDomain(
            ILhGeodatabase gdb,
            RangeDomainData data)
        {
            var domain = gdb.Domains.RangeDomains[data.DomainName];
            // Date domains fill only MinDate and MaxDate, and numeric ones only Min and Max;
            // IsDate records which pair holds the bounds.
            if (domain.IsDate)
            {
                data.MaxDate = (DateTime)domain.MaxAsObj;
                data.MinDate = (DateTime)domain.MinAsObj;
            }
            else
            {
                data.Max = domain.Max;
                data.Min = domain.Min;
            }
            data.IsDate = domain.IsDate;
        }

        #endregion
    }
}
