using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.GDBDefinition;
using SelviTix.GeoData.Sentry.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    internal class UNConnectivityGenerator : ISuiteGenerator
    {
       
        /// <summary>
        /// generatorData must be a ConnectivityGeneratorData, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var connectivityTestDataCollection = new ConnectivityTestDataCollection();

            var data = (ConnectivityGeneratorData)generatorData;
            var unDefinition = UtilityNetworkReader.ReadUtilityNetwork(new GDBDefinitionManager(gdb.Workspace), gdb.Workspace, data.UtilityNetwork);
            var domainNetworkName = data.DomainNetworkName;


            // The key type has no equality of its own, so the comparer is passed to both GroupBy
            // and ToDictionary; without it each rule would form its own group and the later
            // ContainsKey lookups would never match.
            var junctions = unDefinition.Rules
                .Where(w => w.RuleType == UNRuleType.JunctionEdgeConnectivity && w.FromDomainNetworkName == data.DomainNetworkName)
                .GroupBy(w => new JunctionProperties { FeatureClass = (UNFeatureClass)w.FromFeatureClass, AssetGroup = w.FromAssetGroup, AssetType = w.FromAssetType }, new JunctionPropertiesComparer())
                .ToDictionary(w => w.Key, w => w.ToList(), new JunctionPropertiesComparer());

           // Flattens every terminal of every configuration into ID and name pairs; the projection
           // is lazy, so each name lookup below walks the lists again.
           var terminals = data.UtilityNetwork.GetTerminalConfigurations().SelectMany(w => w.Terminals)
                .Select(w => new { w.ID, w.Name });


            // Edge-junction-edge rules are keyed by their via side, so ViaFeatureClass must have a
            // value for every such rule, or Value throws.
            var edgeJunctionEdges = unDefinition.Rules
                .Where(w => w.RuleType == UNRuleType.EdgeJunctionEdgeConnectivity && w.FromDomainNetworkName == data.DomainNetworkName)
                .GroupBy(w => new JunctionProperties { FeatureClass = (UNFeatureClass)w.ViaFeatureClass.Value, AssetGroup = w.ViaAssetGroup, AssetType = w.ViaAssetType}, new JunctionPropertiesComparer())
                .ToDictionary(w => w.Key, w => w.ToList(), new JunctionPropertiesComparer());

            var allJunctionKeys = junctions.Keys.Union(edgeJunctionEdges.Keys, new JunctionPropertiesComparer()).ToList();
            var utilityNetworkLineFeatureClass = UNUtils.GetFeatureClassName(domainNetworkName, UNFeatureClass.Line);
            var suiteName = $"Network Connectivity Suite (UN Rules)";
            var suiteTestData = new SuiteRunData(suiteName, "Auto Generated suite built from Network " + $"{data.UtilityNetwork.GetName()}" + ".");


            // One test is added for each qualifying asset type even when no rule names it; both
            // filter arrays are then empty.
            foreach (var assetType in unDefinition.AssetTypes)
            {
                if (assetType.DomainNetworkName != domainNetworkName)
                {
                    continue;
                }
                if ((assetType.FeatureClass != UNFeatureClass.Junction) && (assetType.FeatureClass !=  UNFeatureClass.EdgeJunctionsContainer))
                {
                    continue;
                }
                var tableName = UNUtils.GetFeatureClassName(data.DomainNetworkName, assetType.FeatureClass);
                // For asset group ID 3 and asset type ID 7 this yields "assetgroup = 3 and
                // assettype = 7".
                var whereClause = $"assetgroup = {unDefinition.GetAssetGroupID(domainNetworkName, assetType.FeatureClass, assetType.AssetGroup)} and assettype = {unDefinition.GetAssetTypeID(domainNetworkName, assetType.FeatureClass, assetType.AssetGroup, assetType.AssetType)}";
                var tableTestData = new TableTestData(tableName, new string[] { }, whereClause);

                var terminalFilters = new List<TerminalConnectivityFilter>();
                // A fresh key object is built for the lookup; it matches only because the
                // dictionary compares keys by value through JunctionPropertiesComparer.
                if (junctions.ContainsKey(new JunctionProperties { FeatureClass = assetType.FeatureClass, AssetGroup = assetType.AssetGroup, AssetType = assetType.AssetType }))
                {
                    var filtersByEdgeNetwork = junctions[new JunctionProperties() { FeatureClass = assetType.FeatureClass, AssetGroup = assetType.AssetGroup, AssetType = assetType.AssetType }];
                    // Rules are split by target feature class and from terminal, giving one
                    // terminal filter per pair; the anonymous type compares by value, so no
                    // comparer is needed.
                    foreach (var filter in filtersByEdgeNetwork.GroupBy(w => new { FeatureClass = w.ToFeatureClass, Terminal = w.FromTerminal }))
                    {
                        var tableName1 = UNUtils.GetFeatureClassName(data.DomainNetworkName, (UNFeatureClass)filter.Key.FeatureClass);

                        // Every target asset group and type in the group is merged into one OR-ed
                        // where clause on the target table.
                        var andClause = new AssetGroupTypeWhere(tableName1);
                        foreach (var w in filter)
                        {
                            andClause.AddAssetTypeValues(unDefinition.GetAssetGroupID(domainNetworkName, (UNFeatureClass)filter.Key.FeatureClass, w.ToAssetGroup), 
                                new [] { unDefinition.GetAssetTypeID(domainNetworkName, (UNFeatureClass)filter.Key.FeatureClass, w.ToAssetGroup, w.ToAssetType) });
                        }

                        var terminalName = filter.Key.Terminal;
                        // A terminal name with no match gives ID 0, and the ID is narrowed to
                        // short for the filter.
                        var terminalId = terminals.FirstOrDefault(w => w.Name == terminalName)?.ID ?? 0;

                        terminalFilters.Add(new TerminalConnectivityFilter
                        {
                            Table = tableName1, WhereClause = andClause.WhereClause,
                            Terminal = (short)terminalId
                        });
                    }
                }

                var connectivityFilterPairs = new List<ConnectivityFilterPair>();
                if (edgeJunctionEdges.ContainsKey(new JunctionProperties { FeatureClass =  assetType.FeatureClass , AssetGroup = assetType.AssetGroup, AssetType = assetType.AssetType }))
                {
                    var filtersByEdgeNetwork = edgeJunctionEdges[new JunctionProperties() { FeatureClass =  assetType.FeatureClass , AssetGroup = assetType.AssetGroup, AssetType = assetType.AssetType }];
                    // Each rule becomes its own pair, describing the edge on the from side and the
                    // edge on the to side, joined through the via terminal.
                    foreach (var filter in filtersByEdgeNetwork)
                    {
                        var fromTableName1 = UNUtils.GetFeatureClassName(data.DomainNetworkName, (UNFeatureClass)filter.FromFeatureClass);
                        var fromAssetGroup = unDefinition.GetAssetGroupID(domainNetworkName, (UNFeatureClass)filter.FromFeatureClass, filter.FromAssetGroup);
                        var fromAssetType = unDefinition.GetAssetTypeID(domainNetworkName, (UNFeatureClass)filter.FromFeatureClass, filter.FromAssetGroup, filter.FromAssetType);

                        var toTableName1 = UNUtils.GetFeatureClassName(data.DomainNetworkName, (UNFeatureClass)filter.ToFeatureClass);
                        var toAssetGroup = unDefinition.GetAssetGroupID(domainNetworkName, (UNFeatureClass)filter.ToFeatureClass, filter.ToAssetGroup);
                        var toAssetType = unDefinition.GetAssetTypeID(domainNetworkName, (UNFeatureClass)filter.ToFeatureClass, filter.ToAssetGroup, filter.ToAssetType);

                        var terminalName = filter.ViaTerminal;
                        var terminalId = terminals.FirstOrDefault(w => w.Name == terminalName)?.ID ?? 0;

                        connectivityFilterPairs.Add(new ConnectivityFilterPair
                        {
                            Filter1 = new ConnectivityFilter() { Table = fromTableName1, WhereClause =  $"assetgroup = {fromAssetGroup} and assettype = {fromAssetType}" },
                            Filter2 = new ConnectivityFilter() { Table = toTableName1, WhereClause = $"assetgroup = {toAssetGroup} and assettype = {toAssetType}" },
                            Terminal = (short)terminalId
                        });
                    }
                }
  
                // Only the domain network's line feature class is passed as the edge table set,
                // and UseTolerance comes straight from the generator data.
                var test = new UNConnectivityTestData(tableTestData, terminalFilters.ToArray(), connectivityFilterPairs.ToArray(),
                    new []{utilityNetworkLineFeatureClass}, data.UseTolerance);
                suiteTestData.Add(test);
            }
            return suiteTestData;
        }


        private class JunctionPropertiesComparer : IEqualityComparer<JunctionProperties>
        {
            public bool Equals(JunctionProperties x, JunctionProperties y)
            {
                return x.FeatureClass == y.FeatureClass && x.AssetGroup == y.AssetGroup && x.AssetType == y.AssetType;
            }

            public int GetHashCode(JunctionProperties obj)
            {
                // Summing the three hashes ignores which part each value came from, so some
                // distinct keys share a hash, but Equals still keeps them apart.
                return obj.FeatureClass.GetHashCode() + obj.AssetGroup.GetHashCode() + obj.AssetType.GetHashCode();
            }
        }


        private class JunctionProperties
        {
            public UNFeatureClass FeatureClass { get; set; }
            public string AssetGroup { get; set; }
            public string AssetType { get; set; }
        }


    }

    /// <summary>
    /// Collects asset type IDs per asset group ID for one table and renders them as an SQL filter.
    /// </summary>
    public class AssetGroupTypeWhere
    {
        private readonly string className;
        private readonly Dictionary<int, List<int>> assetGroupTypeValues = new Dictionary<int, List<int>>();

        public AssetGroupTypeWhere(string junctionClassName)
        {
            className = junctionClassName;
        }

        /// <summary>
        /// The first call for a group copies the given types into a new list, and later calls
        /// append to it; repeated IDs are kept, not removed.
        /// </summary>
        public void AddAssetTypeValues(int assetGroup, IEnumerable<int> assetTypes)
        {
            if (!assetGroupTypeValues.ContainsKey(assetGroup))
            {
                assetGroupTypeValues.Add(assetGroup, assetTypes.ToList());
            }
            else
            {
                assetGroupTypeValues[assetGroup].AddRange(assetTypes);
            }
        }

        public string ClassName => className;
        /// <summary>
        /// Returns an empty string when nothing was added. Example: group 3 with types 7 and 8,
        /// plus group 5 with type 2, gives "(assetgroup = 3 and assettype in (7,8)) or (assetgroup
        /// = 5 and assettype in (2))".
        /// </summary>
        public string WhereClause
        {
            get
            {
                if (assetGroupTypeValues.Count == 0)
                {
                    return "";
                }

                var sql = new List<string>();
                foreach (var s in assetGroupTypeValues)
                {
                    sql.Add($"(assetgroup = {s.Key} and assettype in ({String.Join(",", s.Value)}))");
                }
                return string.Join(" or ", sql);
            }
        }
    }
}
