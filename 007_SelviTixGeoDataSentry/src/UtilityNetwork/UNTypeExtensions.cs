/*
 * Converts ArcGIS Pro SDK utility network enums into this program's own enums through a set of
 * ToGDMType extension overloads, each picked by the argument's enum type. Each overload is a
 * switch that maps the listed members one to one and sends any other value to the target enum's
 * Unknown member, so an unmapped input returns a value rather than throwing. UtilityNetworkReader
 * calls them while copying domain networks, tiers, subnetwork assets, rules and asset types.
 */
namespace SelviTix.GeoData.Sentry.UtilityNetwork
{
    internal static class UNTypeExtensions
    {
        /// <summary>
        /// UtilityNetworkReader applies this to a tier's update-subnetwork edit mode for both the
        /// default and the named version. Only the two eventing modes are listed, and anything else
        /// becomes Unknown.
        /// </summary>
        public static UNSubnetworkEditModes ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.EditMode editMode)
        {
            switch (editMode)
            {
                case ArcGIS.Core.Data.UtilityNetwork.EditMode.WithoutEventing:
                    return UNSubnetworkEditModes.WITHOUT_EVENTING;
                case ArcGIS.Core.Data.UtilityNetwork.EditMode.WithEventing:
                    return UNSubnetworkEditModes.WITH_EVENTING;
                default:
                    return UNSubnetworkEditModes.Unknown;
            }
        }

        /// <summary>
        /// Maps each of the eleven listed source usage types to the UNFeatureClass member of the
        /// same name. The reader stores the result as the FeatureClass of subnetwork assets and
        /// asset types, so a usage type outside this list is stored there as Unknown.
        /// </summary>
        public static UNFeatureClass ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.SourceUsageType usageType)
        {
            switch (usageType)
            {
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.Line:
                    return UNFeatureClass.Line;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.Device:
                    return UNFeatureClass.Device;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.Assembly:
                    return UNFeatureClass.Assembly;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.EdgeObject:
                    return UNFeatureClass.EdgeObject;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.Junction:
                    return UNFeatureClass.Junction;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.JunctionObject:
                    return UNFeatureClass.JunctionObject;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.StructureBoundary:
                    return UNFeatureClass.StructureBoundary;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.StructureEdgeObject:
                    return UNFeatureClass.StructureEdgeObject;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.StructureJunction:
                    return UNFeatureClass.StructureJunction;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.StructureJunctionObject:
                    return UNFeatureClass.StructureJunctionObject;
                case ArcGIS.Core.Data.UtilityNetwork.SourceUsageType.StructureLine:
                    return UNFeatureClass.StructureLine;
                default:
                    return UNFeatureClass.Unknown;
            }
        }

        /// <summary>
        /// Turns the linear connectivity policy of a line asset type into the EdgeConnectivity
        /// value of an edge connectivity rule. AnyVertex and EndVertex keep their names.
        /// </summary>
        public static UNEdgeConnectivity ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.ConnectivityPolicy connPolicy)
        {
            switch (connPolicy)
            {
                case ArcGIS.Core.Data.UtilityNetwork.ConnectivityPolicy.AnyVertex:
                    return UNEdgeConnectivity.AnyVertex;
                case ArcGIS.Core.Data.UtilityNetwork.ConnectivityPolicy.EndVertex:
                    return UNEdgeConnectivity.EndVertex;
                default:
                    return UNEdgeConnectivity.Unknown;
            }
        }

        /// <summary>
        /// Translates a tier topology to the upper-case MESH or RADIAL members.
        /// </summary>
        public static UNTopologyType ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.TierTopologyType topologyType)
        {
            switch (topologyType)
            {
                case ArcGIS.Core.Data.UtilityNetwork.TierTopologyType.Mesh:
                    return UNTopologyType.MESH;
                case ArcGIS.Core.Data.UtilityNetwork.TierTopologyType.Radial:
                    return UNTopologyType.RADIAL;
                default:
                    return UNTopologyType.Unknown;
            }
        }

        /// <summary>
        /// Maps the traversability scope of a tier's trace configuration. The names change:
        /// JunctionsAndEdges becomes BOTH_JUNCTIONS_AND_EDGES, and Edges becomes EDGES_ONLY.
        /// </summary>
        public static UNApplyTraversibilityTo ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope traversability)
        {
            switch (traversability)
            {
                case ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope.JunctionsAndEdges:
                    return UNApplyTraversibilityTo.BOTH_JUNCTIONS_AND_EDGES;
                case ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope.Junctions:
                    return UNApplyTraversibilityTo.JUNCTIONS_ONLY;
                case ArcGIS.Core.Data.UtilityNetwork.Trace.TraversabilityScope.Edges:
                    return UNApplyTraversibilityTo.EDGES_ONLY;
                default:
                    return UNApplyTraversibilityTo.Unknown;
            }
        }

        /// <summary>
        /// Covers five rule types. The result also decides whether ReadRules reads a third rule
        /// element and whether UNRule reorders its ends; both happen only for
        /// EdgeJunctionEdgeConnectivity.
        /// </summary>
        public static UNRuleType ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.RuleType ruleType)
        {
            switch (ruleType)
            {
                case ArcGIS.Core.Data.UtilityNetwork.RuleType.JunctionJunctionConnectivity:
                    return UNRuleType.JunctionJunctionConnectivity;
                case ArcGIS.Core.Data.UtilityNetwork.RuleType.Containment:
                    return UNRuleType.Containment;
                case ArcGIS.Core.Data.UtilityNetwork.RuleType.Attachment:
                    return UNRuleType.Attachment;
                case ArcGIS.Core.Data.UtilityNetwork.RuleType.JunctionEdgeConnectivity:
                    return UNRuleType.JunctionEdgeConnectivity;
                case ArcGIS.Core.Data.UtilityNetwork.RuleType.EdgeJunctionEdgeConnectivity:
                    return UNRuleType.EdgeJunctionEdgeConnectivity;
                default:
                    return UNRuleType.Unknown;
            }
        }

        /// <summary>
        /// None is a mapped value of its own and stays distinct from Unknown, which marks only a
        /// definition not listed here.
        /// </summary>
        public static UNTierDefinition ToGDMType(this ArcGIS.Core.Data.UtilityNetwork.TierDefinition tierDefinition)
        {
            switch (tierDefinition)
            {
                case ArcGIS.Core.Data.UtilityNetwork.TierDefinition.None:
                    return UNTierDefinition.None;
                case ArcGIS.Core.Data.UtilityNetwork.TierDefinition.Hierarchical:
                    return UNTierDefinition.Hierarchical;
                case ArcGIS.Core.Data.UtilityNetwork.TierDefinition.Partitioned:
                    return UNTierDefinition.Partitioned;
                default:
                    return UNTierDefinition.Unknown;
            }
        }
    }
}
