/*
 * Returns the map's layers filtered by the given layer type UID, searching recursively into group
 * layers, with the enumerator reset to its start.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.GeoData.RandomSampler.Util
{
    public class MapLayerUtil
    {
        public static IEnumLayer GetMapLayerEnumeration(IMap map)
        {
            var uid = new UIDClass();
            uid.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
            var layers = map.Layers[uid, true];
            layers.Reset();
            return layers;
        }
    }
}
