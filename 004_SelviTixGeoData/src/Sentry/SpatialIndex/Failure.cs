/*
 * Records one pair of object IDs found in error; equality compares only Oid and SecondaryOid and
 * ignores GlobalId.
 */
using System;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public class Failure : IEquatable<Failure>
    {
        public long Oid { get; set; }
        public long SecondaryOid { get; set; }
        public string GlobalId { get; set; }

        public bool Equals(Failure other)
        {
            return Oid ==  other.Oid && SecondaryOid == other.SecondaryOid;
        }
    }
}
