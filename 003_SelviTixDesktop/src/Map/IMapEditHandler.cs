/*
 * Declares a map-edit delegate and a contract that runs it through an editor as a named edit
 * operation.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.Map
{
    public delegate void MapEditDelegate(IMap map, IInvalidArea invalidArea);

    public interface IMapEditHandler
    {
        void ExecuteEdit(MapEditDelegate command, IEditor editor, string editOperationName);
    }
}
