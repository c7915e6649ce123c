/*
 * Carries a relationship kind and a relationship direction. Both are fixed in the constructor and
 * exposed read-only, and this class does not check or interpret either one.
 */
using ArcGIS.Core.Data;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class RelationshipGeneratorData : GeneratorData
    {
        /// <summary>
        /// The kind is Simple, Composite or All, and it is stored exactly as passed to the
        /// constructor.
        /// </summary>
        public enum RelationshipValue
        {
            Simple,
            Composite,
            All,

        }

        private readonly SelviTix.GeoData.Sentry.Data.Sentry.RelationshipDirection relationshipDirection;

        private readonly RelationshipValue value;

        public RelationshipGeneratorData(RelationshipValue value,
            SelviTix.GeoData.Sentry.Data.Sentry.RelationshipDirection relationshipDirection)
        {
            this.value = value;
            this.relationshipDirection = relationshipDirection;
        }

        public RelationshipValue Value => value;

        public SelviTix.GeoData.Sentry.Data.Sentry.RelationshipDirection RelationshipDirection => relationshipDirection;
    }
}
