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
        // Names the generators and run controls filter on, each standing for the geometry its
        // tests read: polyline classes (edges) or, for Topology, point classes (junctions).
        Simple = Edge,
        Utility = Edge,
        PolygonNetwork = Edge,
        Topology = Junction,
        Line = Edge,
        LineFeatureClass = Edge
    }
}
