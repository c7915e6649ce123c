/*
 * Reads a utility network definition from a geodatabase into a UNDefinition built from this
 * program's model types. ReadUtilityNetwork fetches the matching stored definition from
 * GDBDefinitionManager and opens the dataset for its short name. It then calls ReadDomainNetworks,
 * which walks each domain network once and fills the domain network list plus five out
 * collections: tier groups, tiers, subnetwork assets, edge connectivity rules and asset types.
 * ReadRules runs after that, because it looks up domain network IDs by name in the list
 * ReadDomainNetworks returned. Of the stored definition, only the tier subnetwork field names
 * reach the result; everything else comes from the SDK definition objects.
 */
namespace SelviTix.GeoData.Sentry.UtilityNetwork
{
    using ArcGIS.Core.Data;
    using ArcGIS.Core.Data.UtilityNetwork;
    using ArcGIS.Core.Data.UtilityNetwork.Trace;
    using SelviTix.GeoData.Sentry.Common;
    using SelviTix.GeoData.Sentry.GDBDefinition;
    using SelviTix.GeoData.Sentry.GDBDefinition.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class UtilityNetworkReader
    {
        /// <summary>
        /// One name from GetName() keys the stored definitions, names the dataset to open and
        /// becomes FullName. The opened UtilityNetwork supplies only ShortName. ReadRules is a lazy
        /// iterator, so its rules are read only when AddRange enumerates it, after the other
        /// collections have been added.
        /// </summary>
        public static UNDefinition ReadUtilityNetwork(GDBDefinitionManager gdbDefinitionManager, Geodatabase gdb, UtilityNetworkDefinition utilityNetworkDefinition)
        {
            DEUtilityNetwork gdbDefinition = gdbDefinitionManager.GetUtilityNetworkInfo(utilityNetworkDefinition.GetName());
            UtilityNetwork utilityNetwork = gdb.OpenDataset<UtilityNetwork>(utilityNetworkDefinition.GetName());

            UNDefinition unDefinition = new UNDefinition()
            {
                FullName = utilityNetworkDefinition.GetName(),
                ShortName = utilityNetwork.GetShortName()
            };

            IEnumerable<UNTierGroup> tierGroups;
            IEnumerable<UNTier> tiers;
            IEnumerable<UNEdgeConnectivityRule> edgeConnectivityRules;
            IEnumerable<UNSubnetworkAsset> subnetworkAssets;
            IEnumerable<UNAssetType> assetTypes;
            IEnumerable<UNDomainNetwork> domainNetworks = UtilityNetworkReader.ReadDomainNetworks(utilityNetworkDefinition, gdbDefinition,
                out tierGroups, out tiers, out edgeConnectivityRules, out subnetworkAssets, out assetTypes);

            unDefinition.DomainNetworks.AddRange(domainNetworks);
            unDefinition.TierGroups.AddRange(tierGroups);
            unDefinition.Tiers.AddRange(tiers);
            unDefinition.SubnetAssets.AddRange(subnetworkAssets);
            unDefinition.EdgeConnRules.AddRange(edgeConnectivityRules);
            unDefinition.AssetTypes.AddRange(assetTypes);

            // Rules
            unDefinition.Rules.AddRange(UtilityNetworkReader.ReadRules(domainNetworks, utilityNetworkDefinition));

            return unDefinition;
        }

        /// <summary>
        /// Collects everything into local lists in one pass over the domain networks and assigns
        /// them to the out parameters only at the end. For each domain network it records the
        /// datasets, then every tier group with its tiers and their subnetwork assets. From the
        /// network sources it then records every asset type, plus an edge connectivity rule for
        /// each line asset type. A domain network with no stored counterpart by name still produces
        /// all entries, with a null SubnetworkFieldName on its tiers.
        /// </summary>
        public static IEnumerable<UNDomainNetwork> ReadDomainNetworks(UtilityNetworkDefinition utilityNetworkDefinition, DEUtilityNetwork gdbDefinition,
            out IEnumerable<UNTierGroup> tierGroups, out IEnumerable<UNTier> tiers, out IEnumerable<UNEdgeConnectivityRule> edgeConnectivityRules,
            out IEnumerable<UNSubnetworkAsset> subnetworkAssets, out IEnumerable<UNAssetType> assetTypes)
        {
            List<UNTier> ts = new List<UNTier>();
            List<UNTierGroup> tgs = new List<UNTierGroup>();
            List<UNDomainNetwork> dns = new List<UNDomainNetwork>();
            List<UNEdgeConnectivityRule> eccrs = new List<UNEdgeConnectivityRule>();
            List<UNSubnetworkAsset> subassets = new List<UNSubnetworkAsset>();
            List<UNAssetType> ats = new List<UNAssetType>();

            IEnumerable<DomainNetwork> domainNetworks = utilityNetworkDefinition.GetDomainNetworks();
            foreach (DomainNetwork domainNetwork in domainNetworks)
            {
                // May be null when the stored definition lacks this name. Later lookups guard
                // against that with ?. or a null check.
                DEUtilityNetworkDomainNetworksDomainNetwork gdbDomainNetwork = gdbDefinition.DomainNetworks.FirstOrDefault(w => w.DomainNetworkName == domainNetwork.Name);
                UNDomainNetwork unDomainNetwork = new UNDomainNetwork();
                unDomainNetwork.NetworkID = domainNetwork.ID;
                unDomainNetwork.Name = domainNetwork.Name;
                unDomainNetwork.Alias = domainNetwork.Alias;
                unDomainNetwork.TierDefinition = domainNetwork.TierDefinition.ToGDMType();

                foreach (NetworkSource networkSource in domainNetwork.NetworkSources)
                {
                    unDomainNetwork.Datasets.Add(new UNDataset()
                    {
                        Name = networkSource.Name,
                        UsageType = networkSource.UsageType
                    });
                }

                dns.Add(unDomainNetwork);

                IEnumerable<TierGroup> tierGroupsItems = domainNetwork.TierGroups;
                foreach (TierGroup unTierGroup in tierGroupsItems)
                {
                    DEUtilityNetworkDomainNetworksDomainNetworkTierGroupsTierGroup gdbTierGroup = gdbDomainNetwork?.TierGroups.FirstOrDefault(w => w.Name == unTierGroup.Name);

                    UNTierGroup unTierGr = new UNTierGroup()
                    {
                        DomainNetwork = domainNetwork.ID,
                        Name = unTierGroup.Name,
                        UtilityNetworkName = utilityNetworkDefinition.GetName()
                    };

                    tgs.Add(unTierGr);

                    IReadOnlyList<Tier> tierItems = unTierGroup.Tiers;
                    foreach (Tier unTier in tierItems)
                    {
                        // When a stored domain network is present, First throws
                        // InvalidOperationException unless it lists a tier with exactly this name.
                        // When none is present, gdbTier is null and SubnetworkFieldName stays
                        // null.
                        DEUtilityNetworkDomainNetworksDomainNetworkTiersTier gdbTier = gdbDomainNetwork != null ? gdbDomainNetwork.Tiers.First(w => w.Name == unTier.Name) : null;
                        // Kept apart from the merged valid asset types below; these two lists
                        // serve only to test each asset type for membership.
                        IReadOnlyList<AssetType> validLines = unTier.ValidSubnetworkLines;
                        IReadOnlyList<AssetType> validSubControllers = unTier.ValidSubnetworkControllers;

                        TraceConfiguration traceConfiguration = unTier.GetTraceConfiguration();

                        // The edit mode is read twice, once per version kind, and each result maps
                        // to WITHOUT_EVENTING, WITH_EVENTING or Unknown.
                        UNTier unT = new UNTier()
                        {
                            TierGroupName = unTierGroup.Name,
                            TierName = unTier.Name,
                            DomainNetwork = domainNetwork.ID,
                            DomainNetworkName = domainNetwork.Name,
                            ApplyTraversabilityTo = traceConfiguration.Traversability.Scope.ToGDMType(),
                            EditModeForDefaultVersion = unTier.GetEditModeForUpdateSubnetwork(VersionSpecification.DefaultVersion).ToGDMType(),
                            EditModeForNamedVersion = unTier.GetEditModeForUpdateSubnetwork(VersionSpecification.NamedVersion).ToGDMType(),
                            IncludeBarrierFeatures = traceConfiguration.IncludeBarriersWithResults,
                            Rank = unTier.Rank,
                            SupportDisjointedSubnetwork = unTier.IsDisjointSubnetworkSupported,
                            TopologyType = unTier.TopologyType.ToGDMType(),
                            UtilityNetworkName = utilityNetworkDefinition.GetName(),
                            SubnetworkFieldName = gdbTier?.SubnetworkFieldName,
                            UpdateContainerFeatures = unTier.HasUpdateSubnetworkPolicy(UpdateSubnetworkPolicy.Container),
                            UpdateStructureFeatures = unTier.HasUpdateSubnetworkPolicy(UpdateSubnetworkPolicy.Structure),
                        };


                        ts.Add(unT);

                        // Merges the five valid asset type lists. Union drops repeats by the
                        // type's default equality, so an asset type listed twice yields one
                        // subnetwork asset per tier.
                        IEnumerable<AssetType> validAssetTypes = unTier.ValidLines.Union(unTier.ValidDevices).Union(unTier.ValidJunctions).Union(unTier.ValidJunctionObjects).Union(unTier.ValidEdgeObjects);
                        foreach (AssetType assType in validAssetTypes)
                        {
                            // Tri-state flags: null when the flag does not apply to the asset
                            // type's source, otherwise membership in the list. Example: a line
                            // asset type found in ValidSubnetworkLines gets AggregatedLines true
                            // and ValidSubnetController null. A device missing from
                            // ValidSubnetworkControllers gets AggregatedLines null and
                            // ValidSubnetController false.
                            bool? aggregatedLines = null;
                            if (assType.AssetGroup.NetworkSource.UsageType == SourceUsageType.Line)
                            {
                                aggregatedLines = validLines.Contains(assType);
                            }

                            bool? validSubController = null;
                            if (assType.AssetGroup.NetworkSource.UsageType == SourceUsageType.Device)
                            {
                                validSubController = validSubControllers.Contains(assType);
                            }

                            // Subnetwork Assets
                            subassets.Add(new UNSubnetworkAsset()
                            {
                                UtilityNetworkName = utilityNetworkDefinition.GetName(),
                                DomainNetwork = domainNetwork.ID,
                                DomainNetworkName = domainNetwork.Name,
                                TierName = unTier.Name,
                                FeatureClass = assType.AssetGroup.NetworkSource.UsageType.ToGDMType(),
                                AssetGroup = assType.AssetGroup.Name,
                                AssetType = assType.Name,
                                AggregatedLines = aggregatedLines,
                                ValidSubnetController = validSubController
                            });
                        }
                    }
                }

                // A second walk over the same sources that does not depend on tiers, so asset
                // types used by no tier still produce UNAssetType entries. Every asset type gets
                // one entry.
                foreach (NetworkSource networkSource in domainNetwork.NetworkSources)
                {
                    IReadOnlyList<AssetGroup> assetGroups = networkSource.GetAssetGroups();
                    foreach (AssetGroup assetGroup in assetGroups)
                    {
                        IReadOnlyList<AssetType> assetTypeItems = assetGroup.GetAssetTypes();
                        foreach (AssetType unAssetType in assetTypeItems)
                        {
                            // Edge connectivity rules are recorded for line sources only, with
                            // FeatureClass fixed to UNFeatureClass.Line. Other usage types go
                            // straight to the asset type entry.
                            if (networkSource.UsageType == SourceUsageType.Line)
                            {
                                // Edge connectivity rule
                                UNEdgeConnectivityRule eccr = new UNEdgeConnectivityRule()
                                {
                                    UtilityNetworkName = utilityNetworkDefinition.GetName(),
                                    DomainNetwork = domainNetwork.ID,
                                    DomainNetworkName = domainNetwork.Name,
                                    FeatureClass = UNFeatureClass.Line,
                                    AssetGroup = assetGroup.Name,
                                    AssetType = unAssetType.Name,
                                    EdgeConnectivity = unAssetType.GetLinearConnectivityPolicy().ToGDMType()
                                };

                                eccrs.Add(eccr);
                            }

                            //Asset Type
                            UNAssetType at = new UNAssetType()
                            {
                                FeatureClass = networkSource.UsageType.ToGDMType(),
                                FeatureClassName = networkSource.Name,
                                AssetGroup = assetGroup.Name,
                                AssetGroupID = assetGroup.Code,
                                AssetType = unAssetType.Name,
                                AssetTypeID = unAssetType.Code,
                                DomainNetworkName = domainNetwork.Name,
                                DomainNetworkID = domainNetwork.ID
                            };
                            ats.Add(at);
                        }
                    }
                }
            }

            tiers = ts;
            tierGroups = tgs;
            edgeConnectivityRules = eccrs;
            subnetworkAssets = subassets;
            assetTypes = ats;

            return dns;
        }

        /// <summary>
        /// Turns each SDK rule into one UNRule, and nothing runs until the caller enumerates the
        /// result. Elements 0 and 1 are the from and to ends. Element 2 is read only for
        /// edge-junction-edge rules, so other rule types leave every via property null. Each end's
        /// network source name is resolved by UNUtils.GetFeatureClassDomainNetworkPair against the
        /// known domain network names; the pair's Key becomes the domain network name and its Value
        /// the feature class.
        /// </summary>
        public static IEnumerable<UNRule> ReadRules(IEnumerable<UNDomainNetwork> domainNetworks, UtilityNetworkDefinition utilityNetworkDefinition)
        {
            IReadOnlyList<Rule> allRules = utilityNetworkDefinition.GetRules();
            // A deferred Select, re-evaluated over the domain networks whenever it is enumerated.
            IEnumerable<string> domainNetworkNames = domainNetworks.Select(w => w.Name);
            foreach (Rule rule in allRules)
            {
                UNRule uNRule = new UNRule();
                uNRule.UtilityNetworkName = utilityNetworkDefinition.GetName();
                var ruleType = rule.Type.ToGDMType();
                uNRule.RuleType = ruleType;

                string fromDsName = rule.RuleElements[0].NetworkSource.Name;
                var fromFCPair = UNUtils.GetFeatureClassDomainNetworkPair<UNFromToFeatureClass>(domainNetworkNames, fromDsName);

                // Looks the resolved name up in the list from ReadDomainNetworks. When no domain
                // network has that name, ?. yields null and ?? stores -1.
                uNRule.FromDomainNetworkID = domainNetworks.FirstOrDefault(w => w.Name == fromFCPair.Value.Key)?.NetworkID ?? -1;
                uNRule.FromDomainNetworkName = fromFCPair.Value.Key;
                uNRule.FromFeatureClass = fromFCPair.Value.Value;
                uNRule.FromAssetGroup = rule.RuleElements[0].AssetGroup?.Name;
                uNRule.FromAssetType = rule.RuleElements[0].AssetType?.Name;
                uNRule.FromTerminal = rule.RuleElements[0].Terminal?.Name;
                // A terminal named 'Single Terminal' is stored as null, so GetUniqueString writes
                // it as an empty field, the same as an element with no terminal. The to and via
                // ends apply the same rule.
                if (uNRule.FromTerminal == "Single Terminal")
                {
                    uNRule.FromTerminal = null;
                }

                string toDsName = rule.RuleElements[1].NetworkSource.Name;
                var toFCPair = UNUtils.GetFeatureClassDomainNetworkPair<UNFromToFeatureClass>(domainNetworkNames, toDsName);

                uNRule.ToDomainNetworkID = domainNetworks.FirstOrDefault(w => w.Name == toFCPair.Value.Key)?.NetworkID ?? -1;
                uNRule.ToDomainNetworkName = toFCPair.Value.Key;
                uNRule.ToFeatureClass = toFCPair.Value.Value;
                uNRule.ToAssetGroup = rule.RuleElements[1].AssetGroup?.Name;
                uNRule.ToAssetType = rule.RuleElements[1].AssetType?.Name;
                uNRule.ToTerminal = rule.RuleElements[1].Terminal?.Name;
                if (uNRule.ToTerminal == "Single Terminal")
                {
                    uNRule.ToTerminal = null;
                }

                // Only this rule type reads a third element. Otherwise the nullable
                // ViaDomainNetworkID stays null, whereas a via end whose name matches no domain
                // network gets -1.
                if (ruleType == SelviTix.GeoData.Sentry.UtilityNetwork.UNRuleType.EdgeJunctionEdgeConnectivity)
                {
                    string viaDsName = rule.RuleElements[2].NetworkSource.Name;
                    var viaFCPair = UNUtils.GetFeatureClassDomainNetworkPair<UNViaFeatureClass>(domainNetworkNames, viaDsName);

                    uNRule.ViaDomainNetworkID = domainNetworks.FirstOrDefault(w => w.Name == viaFCPair.Value.Key)?.NetworkID ?? -1;
                    uNRule.ViaDomainNetworkName = viaFCPair.Value.Key;
                    uNRule.ViaFeatureClass = viaFCPair.Value.Value;
                    uNRule.ViaAssetGroup = rule.RuleElements[2].AssetGroup?.Name;
                    uNRule.ViaAssetType = rule.RuleElements[2].AssetType?.Name;
                    uNRule.ViaTerminal = rule.RuleElements[2].Terminal?.Name;
                    if (uNRule.ViaTerminal == "Single Terminal")
                    {
                        uNRule.ViaTerminal = null;
                    }
                }

                // Rules are yielded one at a time, so an exception from a later rule surfaces
                // during enumeration, after the earlier rules have already been returned.
                yield return uNRule;
            }
        }
    }
}
