/*
 * Runs a caller-supplied map edit as one named editor operation, showing a wait cursor meanwhile
 * and redrawing the affected area afterwards.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.Map
{
    public class MapEditHandler : IMapEditHandler
    {
        public MapEditHandler() { }

        public void ExecuteEdit(MapEditDelegate command, IEditor editor, string editOperationName)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor", "Failed to execute map edit named: " + editOperationName);
            }

            IMap map = editor.Map;
            Cursor currentCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IInvalidArea invalidArea = new InvalidAreaClass();
                // The cast requires the editor's map to implement IActiveView; its screen display
                // is where the invalid area is redrawn.
                IActiveView activeView = (IActiveView)map;
                invalidArea.Display = activeView.ScreenDisplay;

                editor.StartOperation(); 
                // The command receives the invalid area so it can add the regions its edit
                // changes. Only those regions are invalidated after StopOperation records the
                // operation under its name.
                command(map, invalidArea);

                editor.StopOperation(editOperationName);

                invalidArea.Invalidate((short)esriScreenCache.esriNoScreenCache);
                activeView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
            }
            catch (Exception)
            {
                // A failure in the command or in stopping the operation rolls back the edit, then
                // rethrows with the original stack. The finally block restores the saved cursor in
                // every case.
                editor.AbortOperation();
                throw;
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }
    }
}
