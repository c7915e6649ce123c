/*
 * Holds one utility network rule as flat from, to and optional via fields and turns it into a
 * comma-joined key. GetUniqueString copies the from and to fields into private RuleElement
 * objects. For edge-junction-edge rules only, it orders the two with RuleElement.LessThan. The via
 * fields are read straight from the properties. UtilityNetworkReader.ReadRules fills these
 * properties and leaves the via ones null for other rule types.
 */
namespace SelviTix.GeoData.Sentry.UtilityNetwork
{
    using System.Linq;

    internal class UNRule
    {
        public string UtilityNetworkName { get; set; }
        public UNRuleType RuleType { get; set; }

        /// <summary>
        /// Set to -1 when ReadRules finds no domain network with the resolved name. The key from
        /// GetUniqueString uses names only, never these IDs.
        /// </summary>
        public int FromDomainNetworkID { get; set; }
        public string FromDomainNetworkName { get; set; }
        public UNFromToFeatureClass FromFeatureClass { get; set; }
        public string FromAssetGroup { get; set; }
        public string FromAssetType { get; set; }
        public string FromTerminal { get; set; }

        /// <summary>
        /// Rebuilt on every read. The enum cast converts by underlying integer, not by member name,
        /// so the key shows whichever UNFeatureClass member has the same integer.
        /// </summary>
        private RuleElement From => new RuleElement()
        {
            DomainNetworkID = this.FromDomainNetworkID,
            DomainNetworkName = this.FromDomainNetworkName,
            FeatureClass = (UNFeatureClass)this.FromFeatureClass,
            AssetGroup = this.FromAssetGroup,
            AssetType = this.FromAssetType,
            Terminal = this.FromTerminal
        };


        private RuleElement To => new RuleElement()
        {
            DomainNetworkID = this.ToDomainNetworkID,
            DomainNetworkName = this.ToDomainNetworkName,
            FeatureClass = (UNFeatureClass)this.ToFeatureClass,
            AssetGroup = this.ToAssetGroup,
            AssetType = this.ToAssetType,
            Terminal = this.ToTerminal
        };

        public int ToDomainNetworkID { get; set; }
        public string ToDomainNetworkName { get; set; }
        public UNFromToFeatureClass ToFeatureClass { get; set; }
        public string ToAssetGroup { get; set; }
        public string ToAssetType { get; set; }
        public string ToTerminal { get; set; }

        public int? ViaDomainNetworkID { get; set; }
        public string ViaDomainNetworkName { get; set; }
        public UNViaFeatureClass? ViaFeatureClass { get; set; }
        public string ViaAssetGroup { get; set; }
        public string ViaAssetType { get; set; }
        public string ViaTerminal { get; set; }

        private RuleElement Via => new RuleElement()
        {
            DomainNetworkID = this.FromDomainNetworkID,
            DomainNetworkName = this.FromDomainNetworkName,
            FeatureClass = (UNFeatureClass)this.FromFeatureClass,
            AssetGroup = this.FromAssetGroup,
            AssetType = this.FromAssetType,
            Terminal = this.FromTerminal
        };

        /// <summary>
        /// Joins 16 fields: the rule type, then five each for the from, to and via ends.
        /// string.Join writes null entries as empty, so a rule without via values ends in five
        /// commas.
        /// </summary>
        public string GetUniqueString()
        {
            RuleElement from = this.From;
            RuleElement to = this.To;
            // Orders the two ends so that a rule and its mirror, with from and to exchanged, give
            // one key. Example: from 'Gas', to 'Electric' keeps its order. Reversed, 'Electric'
            // sorts below 'Gas', LessThan is true, and the swap puts 'Gas' first again. Other rule
            // types keep the order as read.
            if (this.RuleType == UNRuleType.EdgeJunctionEdgeConnectivity
                && from.LessThan(to))
            {
                RuleElement sv = from;
                from = to;
                to = sv;
            }

            string delimeter = ",";
            string[] values = new[]
            {
                this.RuleType.ToString(),
                from.DomainNetworkName,
                from.FeatureClass.ToString(),
                from.AssetGroup,
                from.AssetType,
                from.Terminal,
                to.DomainNetworkName,
                to.FeatureClass.ToString(),
                to.AssetGroup,
                to.AssetType,
                to.Terminal,
                this.ViaDomainNetworkName,
                this.ViaFeatureClass?.ToString(),
                this.ViaAssetGroup,
                this.ViaAssetType,
                this.ViaTerminal
            };

            return string.Join(delimeter, values);
        }

        private class RuleElement
        {
            public int DomainNetworkID { get; set; }
            public string DomainNetworkName { get; set; }
            public UNFeatureClass FeatureClass { get; set; }
            public string AssetGroup { get; set; }
            public string AssetType { get; set; }
            public string Terminal { get; set; }

            /// <summary>
            /// Compares domain network name, feature class name, asset group, asset type and
            /// terminal in turn, stopping at the first difference. string.Compare is
            /// culture-sensitive and sorts null before any string. Feature classes compare by enum
            /// name, not by value. Fully equal elements return true, which swaps identical values
            /// and leaves the key unchanged.
            /// </summary>
            public bool LessThan(RuleElement other)
            {
                int res = string.Compare(this.DomainNetworkName, other.DomainNetworkName);
                if (res < 0)
                {
                    return true;
                }
                if (res > 0)
                {
                    return false;
                }

                res = string.Compare(this.FeatureClass.ToString(), other.FeatureClass.ToString());
                if (res < 0)
                {
                    return true;
                }
                if (res > 0)
                {
                    return false;
                }

                res = string.Compare(this.AssetGroup, other.AssetGroup);
                if (res < 0)
                {
                    return true;
                }
                if (res > 0)
                {
                    return false;
                }

                res = string.Compare(this.AssetType, other.AssetType);
                if (res < 0)
                {
                    return true;
                }
                if (res > 0)
                {
                    return false;
                }

                res = string.Compare(this.Terminal, other.Terminal);
                if (res < 0)
                {
                    return true;
                }
                if (res > 0)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
