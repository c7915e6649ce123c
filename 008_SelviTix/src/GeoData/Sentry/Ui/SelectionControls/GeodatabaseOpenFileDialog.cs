using Microsoft.WindowsAPICodePack.Dialogs;

namespace SelviTix.GeoData.Sentry.Ui.SelectionControls
{
    /// <summary>
    /// Picks a file geodatabase (.gdb folder) or an enterprise connection file (.sde). A .gdb is a
    /// folder, so names that are not existing files are accepted.
    /// </summary>
    public class GeodatabaseOpenFileDialog : CommonOpenFileDialog
    {
        public GeodatabaseOpenFileDialog()
        {
            Title = "Select Geodatabase";
            EnsureFileExists = false;
            Filters.Add(new CommonFileDialogFilter("Geodatabases (*.gdb, *.sde)", "gdb;sde"));
        }
    }
}
