namespace SelviTix.GeoData.RandomSampler
{
    using System;
    using System.Windows.Forms;
    using Esri;
    using DataAccess;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using License;

    // Manages the UI event that trigger extension state interaction.
    public class UiManager
    {
        /// <summary>
        /// Cached statically, so the window is looked up and docked only once per process. Later
        /// calls reuse it and keep any position the user changed.
        /// </summary>
        private static IDockableWindow sampleGridDockableWindow;

        // Triggers the dockable window for the random sample.
        public static void ShowRandomSampleGridForm(IApplication app, int sampleId)
        {
            // Ignore if there is no license for the product.
            if (ProductManager.Instance.IsProductTypeValid)
            {
                // Retrieve the UI window form the application.
                var dockableWindow = GetSampleGridDockableWindow(app);

                // Sets the sample ID on the user data.
                ((RandomSampleGridForm)dockableWindow.UserData).LoadSample(sampleId);

                // Shown after LoadSample, so the window appears with the requested sample already
                // in place.
                dockableWindow.Show(true);
            }
        }

        // Retrieves the dockable window from the application if it hasn't been instantiated.
        private static IDockableWindow GetSampleGridDockableWindow(IApplication app)
        {
            // Check if the dockable window has been instantiated.
            if (sampleGridDockableWindow == null)
            {
                // The application must implement IDockableWindowManager. Otherwise wm is null and
                // the lookup below throws.
                var wm = app as IDockableWindowManager;

                // Create a UID for the class that we want to load.
                var windowClassId = new UID();
                // The window is found by the form's full type name. Renaming RandomSampleGridForm
                // or its namespace changes the lookup key.
                windowClassId.Value = typeof(RandomSampleGridForm).FullName;

                // Get the dockable window by UID using the application.
                sampleGridDockableWindow = wm.GetDockableWindow(windowClassId);

                // Dock where we want
                sampleGridDockableWindow.Dock(esriDockFlags.esriDockBottom);
            }

            return sampleGridDockableWindow;
        }

        public static void ShowUiMessage(string message)
        {
            MessageBox.Show(message, "GeoData Random Sampler");
        }

        // Confirms that the table within ArcCatalog is accessible, and can be written to.
        public static bool IsRandomSamplerTableAvailable(IApplication app)
        {
            // Assume the table is available.
            var success = true;

            // Create the factories to check availability.
            IRandomSamplerWorkspace workspace = new RandomSamplerWorkspaceFactory().Create(app);
            GdrsTable gdrsTable = new GdrsTableFactory(workspace).GetGdrsTable();

            // Check the state of the grds connection from the tool.
            if (gdrsTable.Information.State == GdrsTable.ConnectionState.InvalidPermissions)
            {
                // Weed out the null connection state.  Should only be checked for advanced.
                var message = string.Format("Invalid permissions on Random Sampler Table ({0}).", gdrsTable.Information.TableName);
                ShowUiMessage(message);
                success = false;
            }
            else if (gdrsTable.Information.State == GdrsTable.ConnectionState.TableNotPresent)
            {
                // Weed out a null connection. Should only be checked for advanced.
                var message =
                    String.Format(
                        "Failed to access Random Sampler Table ({0}).  Make sure you have permissions and the table was built correctly using ArcCatalog.",
                        gdrsTable.Information.TableName);
                ShowUiMessage(message);
                success = false;
            }

            // Any state other than InvalidPermissions and TableNotPresent counts as available. Each
            // failure shows exactly one message before returning false.
            return success;
        }
    }
}
