namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    /// <summary>
    /// A feature's shape reduced to the values the duplicate tests compare; Equals compares those.
    /// </summary>
    public interface IObjectClassEntity
    {
        long Oid { get; set; }
    }
}
