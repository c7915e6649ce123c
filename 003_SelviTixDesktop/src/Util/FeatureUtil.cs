/*
 * Replaces a feature's shape and saves it, first disconnecting it from its network when it is a
 * network feature.
 */
namespace SelviTix.Desktop.Util
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;

    public class FeatureUtil
    {
        public FeatureUtil()
        {
        }

        public static void DisconnectAndStore(IFeature feature, IGeometry shape)
        {
            try
            {
                // Errors from disconnecting are swallowed.
                if (feature as INetworkFeature != null) (feature as INetworkFeature).Disconnect();
            }
            catch { }
            feature.Shape = shape;
            feature.Store();
        }
    }
}
