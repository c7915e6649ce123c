/*
 * Domain entry for a value range. The base values hold min at index 0 and max at index 1. The
 * properties read those two slots as strings or as raw objects, and Clone casts the base copy to
 * this type.
 */
using System;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class RangeDomainEntry : DomainEntry
    {
        public RangeDomainEntry(String name, Object min, Object max)
            : base(name, new Object[] { min, max })
        {
        }

        public String Max
        {
            get { return values[1]; }
        }

        public Object MaxAsObj
        {
            get { return valuesAsObj[1]; }
        }

        public String Min
        {
            get { return values[0]; }
        }

        public Object MinAsObj
        {
            get { return valuesAsObj[0]; }
        }

        public new RangeDomainEntry Clone()
        {
            return (RangeDomainEntry)base.Clone();
        }
    }
}
