namespace SelviTix.GeoData.Sentry.UtilityNetwork
{
    /// <summary>
    /// Kind of utility network feature class. A class name is the domain network name followed by
    /// the member name (structure classes carry no prefix), so UNUtils parses names into these.
    /// </summary>
    enum UNFeatureClass
    {
        Unknown = 0,
        Line = 1,
        Device = 2,
        Assembly = 3,
        EdgeObject = 4,
        Junction = 5,
        JunctionObject = 6,
        StructureBoundary = 7,
        StructureEdgeObject = 8,
        StructureJunction = 9,
        StructureJunctionObject = 10,
        StructureLine = 11,
        EdgeJunctionsContainer = 12
    }

    /// <summary>
    /// The classes a rule's From or To element can name. Values equal UNFeatureClass's, because
    /// callers cast between the two.
    /// </summary>
    enum UNFromToFeatureClass
    {
        Unknown = UNFeatureClass.Unknown,
        Line = UNFeatureClass.Line,
        Device = UNFeatureClass.Device,
        Assembly = UNFeatureClass.Assembly,
        EdgeObject = UNFeatureClass.EdgeObject,
        Junction = UNFeatureClass.Junction,
        JunctionObject = UNFeatureClass.JunctionObject,
        StructureBoundary = UNFeatureClass.StructureBoundary,
        StructureEdgeObject = UNFeatureClass.StructureEdgeObject,
        StructureJunction = UNFeatureClass.StructureJunction,
        StructureJunctionObject = UNFeatureClass.StructureJunctionObject,
        StructureLine = UNFeatureClass.StructureLine
    }

    /// <summary>
    /// The junction classes an edge-junction-edge rule can pass through. Values equal
    /// UNFeatureClass's.
    /// </summary>
    enum UNViaFeatureClass
    {
        Device = UNFeatureClass.Device,
        Junction = UNFeatureClass.Junction,
        JunctionObject = UNFeatureClass.JunctionObject,
        StructureJunction = UNFeatureClass.StructureJunction,
        StructureJunctionObject = UNFeatureClass.StructureJunctionObject
    }

    enum UNRuleType
    {
        Unknown,
        JunctionJunctionConnectivity,
        Containment,
        Attachment,
        JunctionEdgeConnectivity,
        EdgeJunctionEdgeConnectivity
    }

    enum UNSubnetworkEditModes
    {
        Unknown,
        WITHOUT_EVENTING,
        WITH_EVENTING
    }

    enum UNEdgeConnectivity
    {
        Unknown,
        AnyVertex,
        EndVertex
    }

    enum UNTopologyType
    {
        Unknown,
        MESH,
        RADIAL
    }

    enum UNApplyTraversibilityTo
    {
        Unknown,
        BOTH_JUNCTIONS_AND_EDGES,
        JUNCTIONS_ONLY,
        EDGES_ONLY
    }

    enum UNTierDefinition
    {
        Unknown,
        None,
        Hierarchical,
        Partitioned
    }

    enum UNSubnetControllerType
    {
        Unknown
    }

    static class Constants
    {
        /// <summary>
        /// Name of the structure network, whose feature class names have no prefix.
        /// </summary>
        public const string SCHEMA_STRUCTURE = "Structure";
    }
}
