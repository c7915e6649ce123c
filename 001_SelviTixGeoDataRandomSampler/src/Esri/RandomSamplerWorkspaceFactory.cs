/*
 * Builds the workspace that the random sampler works against from the focus map of the running
 * application's document. Create walks the map's layers and takes the first feature layer whose
 * feature class exists and comes from a personal, file or SDE geodatabase. It records that class's
 * workspace and dataset name, and it throws LhException if no such layer is reached. The nested
 * RandomSamplerWorkspace derives an owner from the recorded name.
 */
using SelviTix.Desktop;
using SelviTix.GeoData.RandomSampler.Util;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.GeoData.RandomSampler.Esri
{
    internal class RandomSamplerWorkspaceFactory
    {
        internal IRandomSamplerWorkspace Create(IApplication application)
        {
            var doc = (IMxDocument)application.Document;
            var layers = MapLayerUtil.GetMapLayerEnumeration(doc.FocusMap);
            var layer = layers.Next();

            IRandomSamplerWorkspace randomSamplerWorkspace = null;

            // The loop stops at the first layer that is not an IFeatureLayer, as well as at the
            // end of the enumeration, so only the leading run of feature layers is considered.
            while (layer != null && layer is IFeatureLayer)
            {
                var featureLayer = layer as IFeatureLayer;
                if (featureLayer.FeatureClass != null && IsValidDataSourceType(featureLayer))
                {
                    randomSamplerWorkspace = new RandomSamplerWorkspace
                    {
                        Workspace = (IFeatureWorkspace)((IDataset)featureLayer.FeatureClass).Workspace,
                        OriginalTableName = ((IDataset)featureLayer.FeatureClass).Name
                    };
                    break;
                }
                layer = layers.Next();
            }

            if (randomSamplerWorkspace == null)
            {
                throw new LhException("No valid feature class found in Map layers.");
            }

            return randomSamplerWorkspace; 
        }

        private static bool IsValidDataSourceType(IFeatureLayer flayer)
        {
            return flayer.DataSourceType == "Personal Geodatabase Feature Class" ||
                   flayer.DataSourceType == "File Geodatabase Feature Class" ||
                   flayer.DataSourceType == "SDE Feature Class";
        }

        internal class RandomSamplerWorkspace : IRandomSamplerWorkspace
        {
            public IFeatureWorkspace Workspace { get; set; }
            public string OriginalTableName { get; set; }

            /// <summary>
            /// Owner is everything before the last dot of the name: for example "gis.owner.parcels"
            /// gives "gis.owner", while a name with no dot, or a null or empty name, gives an empty
            /// string.
            /// </summary>
            public string Owner
            {
                get
                {
                    var owner = string.Empty;
                    if (!string.IsNullOrEmpty(OriginalTableName))
                    {
                        var tableStr = OriginalTableName;
                        var lastDotIndex = tableStr.LastIndexOf(".");
                        if (lastDotIndex >= 0)
                        {
                            owner = tableStr.Substring(0, lastDotIndex);
                        }
                    }
                    return owner;
                }
            }
        }
    }
}
