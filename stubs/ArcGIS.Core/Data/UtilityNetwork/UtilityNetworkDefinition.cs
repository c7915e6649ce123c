// Stand-in for the ArcGIS Pro SDK's utility network definition (see gaps/pro_sdk.md §5): domain networks with
// their network sources, asset groups and asset types, tiers and tier groups, terminal configurations and rules,
// read from the XML that the 'Utility Network' item of GDB_Items holds (see UtilityNetwork.cs). Elements are
// matched by local name; a missing element reads as empty, 0 or false. The XML this stand-in reads:
//   <DEUtilityNetwork>
//     <DomainNetworks><DomainNetwork>
//       <DomainNetworkName/> <DomainNetworkID/> <DomainNetworkAliasName/> <TierDefinition/> (None|Hierarchical|Partitioned)
//       <Sources><Source> <SourceName/> (the feature class) <UsageType/> (a SourceUsageType name)
//         <AssetGroups><AssetGroup> <AssetGroupCode/> <AssetGroupName/>
//           <AssetTypes><AssetType> <AssetTypeCode/> <AssetTypeName/> <ConnectivityPolicy/> (AnyVertex|EndVertex)
//           </AssetType></AssetTypes></AssetGroup></AssetGroups></Source></Sources>
//       <TierGroups><TierGroup><Name/></TierGroup></TierGroups>
//       <Tiers><Tier> <Name/> <TierGroupName/> <Rank/> <TopologyType/> (Mesh|Radial) <SubnetworkFieldName/>
//         <IsDisjointSubnetworkSupported/> <TraversabilityScope/> (JunctionsAndEdges|Junctions|Edges)
//         <IncludeBarriersWithResults/> <EditModeForDefaultVersion/> <EditModeForNamedVersion/> (WithEventing|WithoutEventing)
//         <UpdateSubnetworkPolicies/> (names of UpdateSubnetworkPolicy, space separated)
//         <ValidLines/> <ValidDevices/> <ValidJunctions/> <ValidJunctionObjects/> <ValidEdgeObjects/>
//         <ValidSubnetworkLines/> <ValidSubnetworkControllers/>: each a list of
//           <AssetType> <SourceName/> <AssetGroupCode/> <AssetTypeCode/> </AssetType>
//       </Tier></Tiers>
//     </DomainNetwork></DomainNetworks>
//     <TerminalConfigurations><TerminalConfiguration> <ID/> <Name/>
//       <Terminals><Terminal> <TerminalID/> <TerminalName/> </Terminal></Terminals></TerminalConfiguration></TerminalConfigurations>
//     <Rules><Rule> <RuleType/> (a RuleType name)
//       <RuleElements><RuleElement> <SourceName/> <AssetGroupCode/> <AssetTypeCode/> <TerminalID/> </RuleElement>
//       (From, To and, for edge-junction-edge rules, Via; codes may be left out)</RuleElements></Rule></Rules>
//   </DEUtilityNetwork>
using System.Globalization;
using System.Xml.Linq;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Data.UtilityNetwork
{
    public sealed partial class UtilityNetworkDefinition
    {
        private List<DomainNetwork> domainNetworks = new();
        private List<Rule> rules = new();
        private List<TerminalConfiguration> terminalConfigurations = new();

        public IReadOnlyList<DomainNetwork> GetDomainNetworks() => domainNetworks;

        public IReadOnlyList<Rule> GetRules() => rules;

        public IReadOnlyList<TerminalConfiguration> GetTerminalConfigurations() => terminalConfigurations;

        private void Load(string definition)
        {
            if (string.IsNullOrWhiteSpace(definition))
                return;
            var root = XDocument.Parse(definition).Root;

            // Each terminal configuration keeps only its terminals. The ID and Name that the XML
            // gives are not read, and TerminalConfiguration here has neither, unlike the SDK
            // class, which exposes both.
            terminalConfigurations = Items(root, "TerminalConfigurations", "TerminalConfiguration")
                .Select(c => new TerminalConfiguration(Items(c, "Terminals", "Terminal")
                    .Select(t => new Terminal(Int(t, "TerminalID"), Text(t, "TerminalName"))).ToList()))
                .ToList();

            var sources = new List<NetworkSource>();
            foreach (var dn in Items(root, "DomainNetworks", "DomainNetwork"))
            {
                var networkSources = Items(dn, "Sources", "Source").Select(ReadSource).ToList();
                sources.AddRange(networkSources);
                var tiers = Items(dn, "Tiers", "Tier").Select(t => ReadTier(t, sources)).ToList();
                // Tiers can be reached here only through their tier group. A tier whose
                // TierGroupName matches no TierGroup element appears nowhere in the definition,
                // whereas the SDK's DomainNetwork also lists all its tiers directly in its Tiers
                // property.
                var tierGroups = Items(dn, "TierGroups", "TierGroup")
                    .Select(g => new TierGroup(Text(g, "Name"), tiers.Where(t => t.GroupName == Text(g, "Name")).ToList()))
                    .ToList();
                domainNetworks.Add(new DomainNetwork(Text(dn, "DomainNetworkName"), Int(dn, "DomainNetworkID"),
                    Text(dn, "DomainNetworkAliasName"), Enum<TierDefinition>(dn, "TierDefinition"), networkSources, tierGroups));
            }

            var terminals = terminalConfigurations.SelectMany(c => c.Terminals).ToList();
            rules = Items(root, "Rules", "Rule")
                .Select(r => new Rule(Enum<RuleType>(r, "RuleType"), Items(r, "RuleElements", "RuleElement")
                    .Select(e =>
                    {
                        var source = sources.FirstOrDefault(s => s.Name == Text(e, "SourceName"));
                        var group = Child(e, "AssetGroupCode") == null ? null : source?.GetAssetGroups().FirstOrDefault(g => g.Code == Int(e, "AssetGroupCode"));
                        var type = Child(e, "AssetTypeCode") == null ? null : group?.GetAssetTypes().FirstOrDefault(t => t.Code == Int(e, "AssetTypeCode"));
                        var terminal = Child(e, "TerminalID") == null ? null : terminals.FirstOrDefault(t => t.ID == Int(e, "TerminalID"));
                        return new RuleElement(source, group, type, terminal);
                    }).ToList()))
                .ToList();
        }

        private static NetworkSource ReadSource(XElement element)
        {
            var source = new NetworkSource(Text(element, "SourceName"), Enum<SourceUsageType>(element, "UsageType"));
            source.AssetGroups = Items(element, "AssetGroups", "AssetGroup").Select(g =>
            {
                var group = new AssetGroup(Text(g, "AssetGroupName"), Int(g, "AssetGroupCode"), source);
                group.AssetTypes = Items(g, "AssetTypes", "AssetType")
                    .Select(t => new AssetType(Text(t, "AssetTypeName"), Int(t, "AssetTypeCode"), group, Enum<ConnectivityPolicy>(t, "ConnectivityPolicy")))
                    .ToList();
                return group;
            }).ToList();
            return source;
        }

        private static Tier ReadTier(XElement element, List<NetworkSource> sources)
        {
            List<AssetType> Valid(string name) => Items(element, name, "AssetType")
                .Select(a => sources.FirstOrDefault(s => s.Name == Text(a, "SourceName"))?.GetAssetGroups()
                    .FirstOrDefault(g => g.Code == Int(a, "AssetGroupCode"))?.GetAssetTypes()
                    .FirstOrDefault(t => t.Code == Int(a, "AssetTypeCode")))
                .Where(t => t != null)
                .ToList();

            return new Tier
            {
                Name = Text(element, "Name"),
                GroupName = Text(element, "TierGroupName"),
                Rank = Int(element, "Rank"),
                TopologyType = Enum<TierTopologyType>(element, "TopologyType"),
                IsDisjointSubnetworkSupported = Bool(element, "IsDisjointSubnetworkSupported"),
                TraceConfiguration = new TraceConfiguration(new Traversability(Enum<TraversabilityScope>(element, "TraversabilityScope")),
                    Bool(element, "IncludeBarriersWithResults")),
                EditModes = new Dictionary<VersionSpecification, EditMode>
                {
                    [VersionSpecification.DefaultVersion] = Enum<EditMode>(element, "EditModeForDefaultVersion"),
                    [VersionSpecification.NamedVersion] = Enum<EditMode>(element, "EditModeForNamedVersion")
                },
                Policies = (Text(element, "UpdateSubnetworkPolicies") ?? "")
                    .Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => (UpdateSubnetworkPolicy)System.Enum.Parse(typeof(UpdateSubnetworkPolicy), p, true))
                    .ToList(),
                ValidLines = Valid("ValidLines"),
                ValidDevices = Valid("ValidDevices"),
                ValidJunctions = Valid("ValidJunctions"),
                ValidJunctionObjects = Valid("ValidJunctionObjects"),
                ValidEdgeObjects = Valid("ValidEdgeObjects"),
                ValidSubnetworkLines = Valid("ValidSubnetworkLines"),
                ValidSubnetworkControllers = Valid("ValidSubnetworkControllers")
            };
        }

        private static XElement Child(XElement element, string name) =>
            element.Elements().FirstOrDefault(e => e.Name.LocalName == name);

        private static IEnumerable<XElement> Items(XElement element, string list, string item) =>
            Child(element, list)?.Elements().Where(e => e.Name.LocalName == item) ?? Enumerable.Empty<XElement>();

        private static string Text(XElement element, string name) => Child(element, name)?.Value.Trim();

        private static int Int(XElement element, string name) =>
            int.TryParse(Text(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;

        private static bool Bool(XElement element, string name) => string.Equals(Text(element, name), "true", StringComparison.OrdinalIgnoreCase);

        private static T Enum<T>(XElement element, string name) where T : struct =>
            System.Enum.TryParse(Text(element, name), true, out T value) ? value : default;
    }

    public enum SourceUsageType
    {
        Unknown, Line, Device, Assembly, EdgeObject, Junction, JunctionObject, StructureBoundary, StructureEdgeObject,
        StructureJunction, StructureJunctionObject, StructureLine, SubnetLine
    }

    public enum ConnectivityPolicy { Unknown, AnyVertex, EndVertex }

    public enum TierTopologyType { Unknown, Mesh, Radial }

    public enum TierDefinition { None, Hierarchical, Partitioned }

    public enum RuleType
    {
        Unknown, JunctionJunctionConnectivity, Containment, Attachment, JunctionEdgeConnectivity, EdgeJunctionEdgeConnectivity
    }

    public enum EditMode { Unknown, WithoutEventing, WithEventing }

    public enum VersionSpecification { DefaultVersion, NamedVersion }

    public enum UpdateSubnetworkPolicy { Container, Structure }

    public sealed class DomainNetwork
    {
        internal DomainNetwork(string name, int id, string alias, TierDefinition tierDefinition,
            IReadOnlyList<NetworkSource> networkSources, IReadOnlyList<TierGroup> tierGroups)
        {
            Name = name;
            ID = id;
            Alias = alias;
            TierDefinition = tierDefinition;
            NetworkSources = networkSources;
            TierGroups = tierGroups;
        }

        public string Name { get; }
        public int ID { get; }
        public string Alias { get; }
        public TierDefinition TierDefinition { get; }
        public IReadOnlyList<NetworkSource> NetworkSources { get; }
        public IReadOnlyList<TierGroup> TierGroups { get; }
    }

    public sealed class NetworkSource
    {
        internal NetworkSource(string name, SourceUsageType usageType)
        {
            Name = name;
            UsageType = usageType;
        }

        public string Name { get; }
        public SourceUsageType UsageType { get; }
        internal IReadOnlyList<AssetGroup> AssetGroups { get; set; } = new List<AssetGroup>();

        public IReadOnlyList<AssetGroup> GetAssetGroups() => AssetGroups;
    }

    public sealed class AssetGroup
    {
        internal AssetGroup(string name, int code, NetworkSource networkSource)
        {
            Name = name;
            Code = code;
            NetworkSource = networkSource;
        }

        public string Name { get; }
        public int Code { get; }
        public NetworkSource NetworkSource { get; }
        internal IReadOnlyList<AssetType> AssetTypes { get; set; } = new List<AssetType>();

        public IReadOnlyList<AssetType> GetAssetTypes() => AssetTypes;
    }

    /// <summary>One instance per asset type of a definition, so lists of them compare by reference.</summary>
    public sealed class AssetType
    {
        private readonly ConnectivityPolicy connectivityPolicy;

        internal AssetType(string name, int code, AssetGroup assetGroup, ConnectivityPolicy connectivityPolicy)
        {
            Name = name;
            Code = code;
            AssetGroup = assetGroup;
            this.connectivityPolicy = connectivityPolicy;
        }

        public string Name { get; }
        public int Code { get; }
        public AssetGroup AssetGroup { get; }

        public ConnectivityPolicy GetLinearConnectivityPolicy() => connectivityPolicy;
    }

    public sealed class TierGroup
    {
        internal TierGroup(string name, IReadOnlyList<Tier> tiers)
        {
            Name = name;
            Tiers = tiers;
        }

        public string Name { get; }
        public IReadOnlyList<Tier> Tiers { get; }
    }

    public sealed class Tier
    {
        internal Tier()
        {
        }

        internal string GroupName { get; set; }
        internal TraceConfiguration TraceConfiguration { get; set; }
        internal Dictionary<VersionSpecification, EditMode> EditModes { get; set; }
        internal List<UpdateSubnetworkPolicy> Policies { get; set; }

        public string Name { get; internal set; }
        public int Rank { get; internal set; }
        public bool IsDisjointSubnetworkSupported { get; internal set; }
        public TierTopologyType TopologyType { get; internal set; }
        public IReadOnlyList<AssetType> ValidSubnetworkLines { get; internal set; }
        public IReadOnlyList<AssetType> ValidSubnetworkControllers { get; internal set; }
        public IReadOnlyList<AssetType> ValidLines { get; internal set; }
        public IReadOnlyList<AssetType> ValidDevices { get; internal set; }
        public IReadOnlyList<AssetType> ValidJunctions { get; internal set; }
        public IReadOnlyList<AssetType> ValidJunctionObjects { get; internal set; }
        public IReadOnlyList<AssetType> ValidEdgeObjects { get; internal set; }

        public TraceConfiguration GetTraceConfiguration() => TraceConfiguration;

        public EditMode GetEditModeForUpdateSubnetwork(VersionSpecification versionSpecification) => EditModes[versionSpecification];

        public bool HasUpdateSubnetworkPolicy(UpdateSubnetworkPolicy policy) => Policies.Contains(policy);
    }

    public sealed class Terminal
    {
        internal Terminal(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; }
        public string Name { get; }
    }

    public sealed class TerminalConfiguration
    {
        internal TerminalConfiguration(IReadOnlyList<Terminal> terminals)
        {
            Terminals = terminals;
        }

        public IReadOnlyList<Terminal> Terminals { get; }
    }

    public sealed class Rule
    {
        internal Rule(RuleType type, IReadOnlyList<RuleElement> ruleElements)
        {
            Type = type;
            RuleElements = ruleElements;
        }

        public RuleType Type { get; }
        public IReadOnlyList<RuleElement> RuleElements { get; }
    }

    /// <summary>One end of a rule; AssetGroup, AssetType and Terminal are null when the rule leaves them open.</summary>
    public sealed class RuleElement
    {
        internal RuleElement(NetworkSource networkSource, AssetGroup assetGroup, AssetType assetType, Terminal terminal)
        {
            NetworkSource = networkSource;
            AssetGroup = assetGroup;
            AssetType = assetType;
            Terminal = terminal;
        }

        public NetworkSource NetworkSource { get; }
        public AssetGroup AssetGroup { get; }
        public AssetType AssetType { get; }
        public Terminal Terminal { get; }
    }
}

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
    public enum TraversabilityScope { JunctionsAndEdges, Junctions, Edges }

    public sealed class Traversability
    {
        internal Traversability(TraversabilityScope scope)
        {
            Scope = scope;
        }

        public TraversabilityScope Scope { get; }
    }

    public sealed class TraceConfiguration
    {
        internal TraceConfiguration(Traversability traversability, bool includeBarriersWithResults)
        {
            Traversability = traversability;
            IncludeBarriersWithResults = includeBarriersWithResults;
        }

        public Traversability Traversability { get; }
        public bool IncludeBarriersWithResults { get; }
    }
}
