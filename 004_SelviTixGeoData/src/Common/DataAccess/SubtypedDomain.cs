/*
 * Immutable pair of a domain name and the subtype code it applies to, as attached to columns. Null
 * is a shared placeholder with an empty name and code 0.
 */
using System;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class SubtypedDomain
    {
        public static readonly SubtypedDomain Null = new SubtypedDomain(String.Empty, 0);

        private readonly string domainName;
        private readonly int subtypeCode;

        public SubtypedDomain(string name, int subtypeCode)
        {
            this.domainName = name;
            this.subtypeCode = subtypeCode;
        }

        public string DomainName
        {
            get { return this.domainName; }
        }

        public int SubtypeCode
        {
            get { return this.subtypeCode; }
        }
    }
}
