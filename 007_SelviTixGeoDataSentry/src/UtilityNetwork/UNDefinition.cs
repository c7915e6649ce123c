/*
 * Holds an in-memory description of a utility network: its domain networks with their datasets,
 * tiers, tier groups, subnetwork assets, edge connectivity rules and asset types, all as plain
 * settable properties filled in elsewhere. The two ID lookups on UNDefinition narrow AssetTypes to
 * one domain network name, build the full feature class name through UNUtils.GetFeatureClassName
 * and then search by that name. AliasAttribute lets enum members carry a display text that UNUtils
 * matches when parsing and writes out when printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ArcGIS.Core.Data.UtilityNetwork;

namespace SelviTix.GeoData.Sentry.UtilityNetwork
{
    class UNDefinition
    {
        /// <summary>
        /// Every list starts empty rather than null, so a fresh instance can be filled with Add and
        /// searched by GetAssetGroupID without checks; setting a list to null through its setter
        /// would make those lookups throw.
        /// </summary>
        public UNDefinition()
        {
            DomainNetworks = new List<UNDomainNetwork>();
            Rules = new List<UNRule>();
            TierGroups = new List<UNTierGroup>();
            Tiers = new List<UNTier>();
            EdgeConnRules = new List<UNEdgeConnectivityRule>();
            SubnetAssets = new List<UNSubnetworkAsset>();
            AssetTypes = new List<UNAssetType>();
        }

        public string ShortName { get; set; }
        public string FullName { get; set; }
        public string FromTerminalField { get; set; }
        public string ToTerminalField { get; set; }
        public string FeatureDatasetName { get; set; }
        public List<UNDomainNetwork> DomainNetworks { get; set; }
        
        public List<UNRule> Rules { get; set; }
        public List<UNTierGroup> TierGroups { get; set; }
        public List<UNTier> Tiers { get; set; }
        public List<UNEdgeConnectivityRule> EdgeConnRules { get; set; }
        public List<UNSubnetworkAsset> SubnetAssets { get; set; }
        public List<UNAssetType> AssetTypes { get; set; }

        /// <summary>
        /// Matches on the composed feature class name plus asset group: for domain network Gas and
        /// an enum member named Line the name compared is GasLine, or just Line when the domain
        /// network is the structure network. With no match, UNUtils reads AssetGroupID from a null
        /// result and throws NullReferenceException.
        /// </summary>
        public int GetAssetGroupID(string domainNetwork, UNFeatureClass featureClass, string assetGroup)
        {
            return UNUtils.GetAssetGroupID(AssetTypes.Where(w => w.DomainNetworkName == domainNetwork), UNUtils.GetFeatureClassName(domainNetwork, featureClass), assetGroup);
        }

        /// <summary>
        /// Same composition as GetAssetGroupID, with the asset type added, so an asset type name is
        /// resolved only within its own feature class and asset group.
        /// </summary>
        public int GetAssetTypeID(string domainNetwork, UNFeatureClass featureClass, string assetGroup, string assetType)
        {
            return UNUtils.GetAssetTypeID(AssetTypes.Where(w => w.DomainNetworkName == domainNetwork), UNUtils.GetFeatureClassName(domainNetwork, featureClass), assetGroup, assetType);
        }
    }

    /// <summary>
    /// UNUtils finds a domain network by NetworkID, and Name is the prefix it adds to or strips
    /// from feature class names.
    /// </summary>
    class UNDomainNetwork
    {
        public UNDomainNetwork()
        {
            Datasets = new List<UNDataset>();
        }

        public UNTierDefinition TierDefinition { get; set; }

        public UNSubnetControllerType SubnetControllerType { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
        public int NetworkID { get; set; }        
        public List<UNDataset> Datasets { get; set; }
    }

    class UNDataset
    {
        public string Name { get; set; }
        public SourceUsageType UsageType { get; set; }
    }

    class UNTier
    {
        public string UtilityNetworkName { get; set; }
        public int DomainNetwork { get; set; }
        public string DomainNetworkName { get; set; }
        public string TierName { get; set; }
        public int Rank { get; set; }
        public UNTopologyType TopologyType { get; set; }
        public string TierGroupName { get; set; }
        public string SubnetworkFieldName { get; set; }
        public bool SupportDisjointedSubnetwork { get; set; }
        public bool IncludeBarrierFeatures { get; set; }
        public UNApplyTraversibilityTo ApplyTraversabilityTo { get; set; }
        public bool UpdateStructureFeatures { get; set; }
        public bool UpdateContainerFeatures { get; set; }
        public UNSubnetworkEditModes EditModeForDefaultVersion { get; set; }
        public UNSubnetworkEditModes EditModeForNamedVersion { get; set; }
    }

    class UNTierGroup
    {
        public string UtilityNetworkName { get; set; }
        public int DomainNetwork { get; set; }
        public string Name { get; set; }
    }

    class UNSubnetworkAsset
    {
        public string UtilityNetworkName { get; set; }
        public int DomainNetwork { get; set; }
        public string DomainNetworkName { get; set; }
        public string TierName { get; set; }
        public string AssetGroup { get; set; }
        public string AssetType { get; set; }
        public UNFeatureClass FeatureClass { get; set; }
        /// <summary>
        /// Both flags can be null as well as true or false, so an unset value stays distinct from
        /// false.
        /// </summary>
        public bool? AggregatedLines { get; set; }
        public bool? ValidSubnetController { get; set; }
    }

    class UNEdgeConnectivityRule
    {
        public string UtilityNetworkName { get; set; }
        public int DomainNetwork { get; set; }
        public string DomainNetworkName { get; set; }
        public UNFeatureClass FeatureClass { get; set; }
        public string AssetGroup { get; set; }
        public string AssetType { get; set; }
        public UNEdgeConnectivity EdgeConnectivity { get; set; }
    }

    /// <summary>
    /// FeatureClassName is the string UNUtils.GetAssetGroupID and GetAssetTypeID compare against,
    /// so it must be built with the same prefix rule as GetFeatureClassName for those lookups to
    /// succeed.
    /// </summary>
    class UNAssetType
    {
        public int DomainNetworkID { get; set; }
        public string DomainNetworkName { get; set; }
        public string FeatureClassName { get; set; }
        public UNFeatureClass FeatureClass { get; set; }
        public int AssetGroupID { get; set; }
        public string AssetGroup { get; set; }
        public int AssetTypeID { get; set; }
        public string AssetType { get; set; }
    }

    /// <summary>
    /// Put on enum members: UNUtils.StringToEnum tries Alias, ignoring case, before the member
    /// name, and EnumToString and GetEnumValues emit Alias in place of the name.
    /// </summary>
    class AliasAttribute : Attribute
    {
        public AliasAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; set; }
    }

}
