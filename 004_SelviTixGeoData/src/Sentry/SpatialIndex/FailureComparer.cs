/*
 * Equality comparer for Failure that matches on Oid and SecondaryOid. The hash adds both IDs'
 * hashes, so a swapped pair shares a bucket but stays unequal.
 */
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public class FailureComparer : IEqualityComparer<Failure>
    {
        public bool Equals(Failure x, Failure y)
        {
            return x.Oid == y.Oid && x.SecondaryOid == y.SecondaryOid;
        }

        public int GetHashCode(Failure obj)
        {
            return obj.Oid.GetHashCode() + obj.SecondaryOid.GetHashCode();
        }
    }
}
