/*
 * Finds a feature layer in a map, either by its feature class name or by its layer name, and
 * passes it to CreateEditorFromLayer to get the editor. The two public methods differ only in
 * which MapUtil lookup they use. What happens when no layer matches depends on that lookup and on
 * CreateEditorFromLayer.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using SelviTix.Desktop.Map.Util;

namespace SelviTix.Desktop.Map
{
    public partial class EditorFactory : IEditorFactory
    {
        public EditorFactory() { }

        public IEditor CreateEditorFromFeatureClassName(IApplication application, IMap map, string featureClassName)
        {
            IFeatureLayer featureLayer = MapUtil.FindFeatureLayerByFeatureClassName(map, featureClassName);
            IEditor editor = CreateEditorFromLayer(application, featureLayer);
            return editor;
        }

        public IEditor CreateEditorFromFeatureLayerName(IApplication application, IMap map, string featureLayerName)
        {
            IFeatureLayer featureLayer = MapUtil.FindFeatureLayerByName(map, featureLayerName);
            IEditor editor = CreateEditorFromLayer(application, featureLayer);
            return editor;
        }
    }
}
