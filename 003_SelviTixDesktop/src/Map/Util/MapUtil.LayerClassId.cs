namespace SelviTix.Desktop.Map.Util
{
    public partial class MapUtil
    {
        /// <summary>
        /// Interface ID of feature layers: the UID value that IMap.Layers filters on.
        /// </summary>
        public const string FeatureLayerClassID = "{40A9E885-5533-11D0-98BE-00805F7CED21}";
    }
}
