/*
 * Runs ArcMap's built-in zoom-to-selected and clear-selection commands by building a UID from each
 * command's ProgID, finding it in the document's command bars and executing it.
 */
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.Desktop.Map.Util
{
    class MapCommandsUtil
    {
        public static void ZoomToSelected(IApplication app)
        {
            UID UID = new UIDClass();
            UID.Value = "esriArcMapUI.ZoomToSelectedCommand";
            // The lookup goes through the current document's command bars, so app must have a
            // document open.
            ICommandItem cmd = app.Document.CommandBars.Find(UID, false, false);
            cmd.Execute();
        }

        public static void ClearSelection(IApplication app)
        {
            UID UID = new UIDClass();
            UID.Value = "esriArcMapUI.ClearSelectionCommand";
            ICommandItem cmd = app.Document.CommandBars.Find(UID, false, false);
            cmd.Execute();
        }
    }
}
