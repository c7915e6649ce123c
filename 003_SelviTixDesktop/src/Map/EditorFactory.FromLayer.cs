using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using SelviTix.Desktop.Map.Util;

namespace SelviTix.Desktop.Map
{
    public partial class EditorFactory
    {
        /// <summary>
        /// Returns the application's editor, editing the layer's workspace; an edit session already
        /// running is kept as it is.
        /// </summary>
        public IEditor CreateEditorFromLayer(IApplication app, ILayer layer)
        {
            IEditor editor = EditUtil.GetEditor(app);
            if (editor.EditState == esriEditState.esriStateNotEditing)
            {
                editor.StartEditing(MapUtil.GetWorkspace(layer));
            }
            return editor;
        }
    }
}
