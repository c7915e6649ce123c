namespace SelviTix.GeoData.Common.DataAccess
{
    /// <summary>
    /// Role of a feature within a network.
    /// </summary>
    public enum LhNetworkType
    {
        None,
        Edge,
        Junction,
        Anno,
        Simple,
        Utility,
        PolygonNetwork,
        Topology,
        // Polyline classes, which are classed as edges.
        Line = Edge,
        LineFeatureClass = Edge
    }
}
