/*
 * Looks up the ArcMap editor extension and selects one of its edit tasks by name.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;

namespace SelviTix.Desktop.Map.Util
{
    public class EditUtil
    {
        public EditUtil() { }

        public static Boolean SetEditTask(IApplication app, String taskName)
        {
            Boolean foundTask = false;

            IEditor editor = GetEditor(app);
            // Tasks are compared by exact, case-sensitive name. The first match becomes current
            // and the loop stops; a false result means the current task was left unchanged.
            for (int i = 0; i < editor.TaskCount; i++)
            {
                IEditTask editTask = editor.Task[i];

                if (editTask.Name == taskName)
                {
                    editor.CurrentTask = editTask;
                    foundTask = true;
                    break;
                }
            }

            return foundTask;
        }

        public static IEditor GetEditor(IApplication app)
        {
            UID uid = GetEditorExtensionClsId();
            return (IEditor) app.FindExtensionByCLSID(uid);
        }

        static UID GetEditorExtensionClsId()
        {
            UID uid = new UIDClass();
            // UID.Value accepts a ProgID as well as a GUID string, so here the editor extension is
            // identified by its ProgID.
            uid.Value = "esriEditor.editor";
            return uid;
        }
    }
}
