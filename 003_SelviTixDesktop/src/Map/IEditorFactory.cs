using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;

namespace SelviTix.Desktop.Map
{
    /// <summary>
    /// Ways to get an editor for an application and map, by feature class name, by layer name or
    /// from a layer.
    /// </summary>
    public interface IEditorFactory
    {
        IEditor CreateEditorFromFeatureClassName(IApplication application, IMap map, string featureClassName);

        /// <summary>
        /// Creates an editor from a feature layer name.
        /// </summary>
        /// <param name="application">The ArcMap application.</param>
        /// <param name="map">The map.</param>
        /// <param name="featureLayerName">Name of the map's map layer.</param>
        /// <returns></returns>
        IEditor CreateEditorFromFeatureLayerName(IApplication application, IMap map, string featureLayerName);

        IEditor CreateEditorFromLayer(IApplication app, ILayer layer);
    }
}
