#region

using System;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using SelviTix.GeoData.RandomSampler.ViewModels;

#endregion

namespace SelviTix.GeoData.RandomSampler.Commands
{
    /// <summary>
    /// This will implement to the base command class and extend it with our functionalities
    /// </summary>
    [Guid("804F737C-6844-4076-AD32-8C8F20BD7C78")]
    [ProgId("SelviTix.GeoData.RandomSampler.Commands.ManageSamplesCommand")]
    public class ManageSamplesCommand : AbstractLicenseCommand, ICommand
    {
        /// <summary>
        /// The mx application
        /// </summary>
        private IApplication _mxApp;

        /// <summary>
        /// Flag to determine if the extension is running in a single license mode.
        /// </summary>
        private bool _singleLicenseMode;

        /// <summary>
        /// Deletes the object.
        /// </summary>
        /// <param name="hObject">The h object.</param>
        /// <returns></returns>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Registers the command with the ArcMap commands category.
        /// </summary>
        /// <param name="regKey">The registry key.</param>
        [ComRegisterFunction]
        private static void Reg(string regKey)
        {
            MxCommands.Register(regKey);
        }

        /// <summary>
        /// Unregisters the command from the ArcMap commands category.
        /// </summary>
        /// <param name="regKey">The registry key.</param>
        [ComUnregisterFunction]
        private static void Unreg(string regKey)
        {
            MxCommands.Unregister(regKey);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ManageSamplesCommand"/> class.
        /// </summary>
        ~ManageSamplesCommand()
        {
        }

        #region Overriden Class Methods

        /// <summary>
        /// This is the method that is called when the button is pressed in the map.
        /// </summary>
        public void OnClick()
        {
            // Any failure in the steps below is reported to the user through the UI message
            // handler instead of escaping into ArcMap.
            try
            {
                var doc = (IMxDocument) _mxApp.Document;
                // An empty map is rejected up front, so the sample table check and the Manage
                // Samples window are never reached with nothing to sample.
                if (doc.FocusMap.LayerCount == 0)
                {
                    UiManager.ShowUiMessage("The current map has no layers to sample.");
                    return;
                }

                // When the sample table is not available the command stops quietly; this check is
                // left to UiManager to report.
                if (!UiManager.IsRandomSamplerTableAvailable(_mxApp))
                    return;

                //show the Manage Samples window so the user can select a random sample
                var manageForm = new ManageSamplesView(_mxApp);
                // ShowDialog blocks until the window closes, so SelectedSampleId is read only
                // after the user has finished choosing.
                manageForm.ShowDialog();

                // A zero id means no sample was chosen (for example the window was cancelled), so
                // no grid is opened.
                if (manageForm.SelectedSampleId == 0)
                    return;

                //the user selected a random sample so show the RandomSampleGrid form
                UiManager.ShowRandomSampleGridForm(_mxApp,manageForm.SelectedSampleId);
            }
            catch (Exception ex)
            {
                var handler = new UiUpdateHandler();
                handler.InvokeMessage(new UiUpdateMessage("Unexpected exception was caught.  Error Message: " + ex.Message, ex));
            }
        }

        #endregion Overriden Class Methods

        #region Overriden Class Properties

        /// <summary>
        /// A brief description of the command's operation; it is typically displayed in the status bar.
        /// </summary>
        public string Message
        {
            get { return "Manage Samples"; }
        }

        /// <summary>
        /// This is the hook for the command button.
        /// </summary>
        /// <param name="hook"></param>
        public void OnCreate(object hook)
        {
            // The hook is only used when it is the ArcMap application; for any other host _mxApp
            // stays null and OnClick would fail inside its try block.
            if (hook is IMxApplication)
            {
                _mxApp = hook as IApplication;
                // The extension is looked up by its Name, which RandomSampleExtension takes from
                // the product category setting.
                var app = _mxApp.FindExtensionByName(Settings.Default.ProductCategory);
                var sampleExtension = (RandomSampleExtension)app;

                // The licence mode is copied once at creation, so a later change in the extension
                // is not seen by this command.
                _singleLicenseMode = sampleExtension.SingleLicenseMode;
            }
        }

        /// <summary>
        /// The caption (name) of the button.
        /// </summary>
        public string Caption
        {
            get { return "Manage Samples"; }
        }

        /// <summary>
        /// This is the text that will appear when the user hovers over the button.
        /// </summary>
        public string Tooltip
        {
            get { return "Manage Samples"; }
        }

        /// <summary>
        /// Gets the help context ID.  Only needed if we provide help about this button and need to associated the button with
        /// a topic.
        /// </summary>
        public int HelpContextID
        {
            get { return 0; }
        }

        /// <summary>
        /// The bitmap image to use when displaying this button.
        /// </summary>
        public int Bitmap
        {
            get { return 0; }
        }

        /// <summary>
        /// The name of the button.
        /// </summary>
        public string Name
        {
            get { return "Manage Samples"; }
        }

        /// <summary>
        /// Gets a value indicating whether this button has a checkmark next to it.
        /// </summary>
        /// <value>
        /// <c>true</c> if checked; otherwise, <c>false</c>.
        /// </value>
        public bool Checked
        {
            get { return false; /* button cannot be checked*/ }
        }

        /// <summary>
        /// Gets a value indicating whether this command is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool Enabled
        {
            get
            {
                // Single licence mode overrides the base licence check, so the command stays
                // disabled whatever base.Enabled would return.
                if (_singleLicenseMode)
                    return false; //in single license mode we always disable commands

                return base.Enabled;
            }
        }

        /// <summary>
        /// Help file path to be implemented if help file exists
        /// </summary>
        public string HelpFile
        {
            get { return null; }
        }

        /// <summary>
        /// The category (product) that this command belongs to.
        /// </summary>
        public string Category
        {
            // The category must match the category used by the other Random Sampler commands so
            // they are grouped together in ArcMap.
            get { return Settings.Default.ProductCategory; }
        }

        #endregion Overriden Class Properties
    }
}
