using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;

using SelviTix.Desktop;
using SelviTix.GeoData.RandomSampler.License;
using SelviTix.GeoData.RandomSampler.ViewModels;
using ESRI.ArcGIS.ADF.CATIDs;

namespace SelviTix.GeoData.RandomSampler.Commands
{

    /// <summary>
    /// ArcMap extension Random Sampler.
    /// This extension provides the Random Sampler menu and checks for valid license.
    /// </summary>
    [Guid("E7940FFD-B65F-450C-8938-2799895452EF")]
    [ProgId("SelviTix.GeoData.RandomSampler.Commands.RandomSampleExtension")]
    [ClassInterface(ClassInterfaceType.None)]
    public class RandomSampleExtension : IExtension, IExtensionConfig
    {
        /// <summary>
        /// The extension's application handle.
        /// </summary>
        private IApplication _application;

        /// <summary>
        /// The extension's document events object (handles close, open, & new).
        /// </summary>
        private IDocumentEvents_Event _docEvents;

        /// <summary>
        /// The enable state of this extension.
        /// </summary>
        private esriExtensionState _enableState;

        //used for Visible and Enabled properties of Product menu (prevent duplication)
        private bool isFromStartup = true;

        #region GUID and Interface Registration

        /// <summary>
        /// Register function for this DLL.
        /// </summary>
        /// <param name="registerType">Type of the register.</param>
        [ComRegisterFunction]
        [ComVisible(false)]
        private static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }

        /// <summary>
        /// Unregister function for this DLL.
        /// </summary>
        /// <param name="registerType">Type of the register.</param>
        [ComUnregisterFunction]
        [ComVisible(false)]
        private static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }

        /// <summary>
        /// Registers the m xextension.
        /// </summary>
        /// <param name="registerType">Type of the register.</param>
        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // The CLSID key is built from the type's GUID in braces, the format the ArcMap
            // extension category registration expects.
            var rk = String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);

            MxExtension.Register(rk);
        }

        /// <summary>
        /// Unregisters the m xextension.
        /// </summary>
        /// <param name="registerType">Type of the register.</param>
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            var rk = String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
            MxExtension.Unregister(rk);
        }

        #endregion GUID and Interface Implementation

        #region IExtension Members
        
        /// <summary>
        /// Starts the extension: keeps the application and adds the menu when a document is
        /// created or opened.
        /// </summary>
        public void Startup(ref object initializationData)
        {
            _application = initializationData as IApplication;
            _docEvents = (IDocumentEvents_Event)_application.Document;
            _docEvents.NewDocument += OnNewDocument;
            _docEvents.OpenDocument += OnOpenDocument;
        }

        /// <summary>
        /// Shutdown extension. Unloads the KeyManager.
        /// </summary>
        public void Shutdown()
        {
            // Releasing the key manager on shutdown frees the licence so another copy can start.
            UnloadKeyManager();
        }

        /// <summary>
        /// Gets the name of the extension.
        /// </summary>
        public string Name
        {
            get { return Settings.Default.ProductCategory; }
        }

        /// <summary>
        /// Implement onNewDocument event handler to add Random Sampler menu.
        /// </summary>
        private void OnNewDocument()
        {
            // The menu is added only while the extension is enabled; a new or opened document does
            // not bring it back after it was disabled.
            if (Enabled)
                AddMenu();
        }

        /// <summary>
        /// Implement onOpenDocument event handler to add Random Sampler menu.
        /// </summary>
        private void OnOpenDocument()
        {
            if (Enabled)
                AddMenu();
        }

        #endregion IExtension Members

        /// <summary>
        /// Add Random Sampler menu to ArcMap.
        /// </summary>
        private void AddMenu()
        {
            try
            {
                //default to not being in single license mode
                SingleLicenseMode = false;
                // Registering the key manager throws LhException when the licence check fails;
                // only the single-copy message switches to single licence mode.
                LoadKeyManager();
            }
            catch (Desktop.LhException ex)
            {
                //turn on single copy mode
                if (ex.Message.Contains("Can only run one copy of this software at a time."))
                    SingleLicenseMode = true;
                else
                {
                    var handler1 = new UiUpdateHandler();
                    handler1.InvokeMessage(new UiUpdateMessage(ex.Message, ex));
                }
            }

            // The menu is added even when the licence check failed; the commands use
            // SingleLicenseMode and the base licence check to disable themselves.
            try
            {
                // Type.Missing as the position appends the menu at the end of the menu bar.
                object before = Type.Missing;

                var menuBar = GetToolbar(_application, "esriArcMapUI.MxMenuBar");
                if (menuBar != null)
                {
                    var comItem = GetCommand(_application, "SelviTix.GeoData.RandomSampler.Commands.RandomSampleMenu");
                    if (comItem != null)
                    {
                        var findItem = menuBar.Find(comItem.ID, false);

                        // The menu is added only when it is not already on the bar, because
                        // AddMenu can run for both document events and state changes.
                        if (findItem == null)
                            menuBar.Add(comItem.ID, ref before);
                    }
                }
            }
            catch (Exception ex)
            {
                var handler1 = new UiUpdateHandler();
                handler1.InvokeMessage(new UiUpdateMessage("Unexpected exception was caught loading the Random Sampler Extension Menu.  Error Message: " + ex.Message, ex));
            }
        }

        //Removes the Menu from the MenuBar
        /// <summary>
        /// Removes the Random Sampler Extension Menu.
        /// </summary>
        private void RemoveMenu()
        {
            try
            {
                // The key manager is unregistered before the menu is removed, so the licence is
                // released even if the menu bar cannot be found.
                UnloadKeyManager();
                var menuBar = GetToolbar(_application, "esriArcMapUI.MxMenuBar");
                if (menuBar != null)
                {
                    var comItem = GetCommand(_application, "SelviTix.GeoData.RandomSampler.Commands.RandomSampleMenu");
                    if (comItem != null)
                    {
                        var findItem = menuBar.Find(comItem.ID, false);

                        if (findItem != null)
                        {
                            findItem.Delete();
                            ((ICommandItem)menuBar).Refresh();
                        }
                    }
                }
            }
            catch (Desktop.LhException ex)
            {
                var handler1 = new UiUpdateHandler();
                handler1.InvokeMessage(new UiUpdateMessage(ex.Message, ex));
            }
            catch (Exception ex)
            {
                var handler1 = new UiUpdateHandler();
                handler1.InvokeMessage(new UiUpdateMessage("Unexpected exception was caught removing the Random Sampler Extension Menu.  Error Message: " + ex.Message, ex));
            }
            
        }

        /// <summary>
        /// Loads the key manager.
        /// </summary>
        private static void LoadKeyManager()
        {
            KeyManager.Instance.Register();
        }

        /// <summary>
        /// Unloads the key manager.
        /// </summary>
        private static void UnloadKeyManager()
        {
            KeyManager.Instance.UnRegister();
        }

        //Gets the document window for a given application
        /// <summary>
        /// Gets the document window for a given application
        /// </summary>
        /// <param name="application">Application to retrieve the mxdocument from</param>
        /// <returns></returns>
        public IMxDocument GetMxDocument(IApplication application)
        {
            if (application == null)
                return null;

            var document = (IMxDocument)application.Document;

            return document;
        }

        //Gets the command bar for a given ICommandItem within a given application
        /// <summary>
        /// Gets the command bar for a given ICommandItem within a given application
        /// </summary>
        /// <param name="application">Application to look for the command item in</param>
        /// <param name="commandName">Command name to get</param>
        /// <returns></returns>
        public ICommandItem GetCommand(IApplication application, String commandName)
        {
            var commandBars = application.Document.CommandBars;
            var uid = new UIDClass { Value = commandName };
            // Returns null when the command is not registered, which AddMenu and RemoveMenu check
            // before use.
            var commandItem = commandBars.Find(uid, false, false);
            return commandItem;
        }

        /// <summary>
        /// Gets the command bar for a given ArcMap toolbar
        /// </summary>
        /// <param name="application">Application to look for the command item in</param>
        /// <param name="toolbarName">Toolbar name to get</param>
        /// <returns></returns>
        public ICommandBar GetToolbar(IApplication application, String toolbarName)
        {
            var document = application.Document;
            var commandBars = document.CommandBars;
            //Get the UID of the ArcMap Standard Toolbar
            var uid = new UIDClass { Value = toolbarName };
            // Find can return a command item that is not a toolbar; only toolbars are cast to
            // ICommandBar, and anything else gives null.
            var commandItem = commandBars.Find(uid, false, false);

            //Safety check to see if we got the right toolbar
            if (commandItem != null && commandItem.Type == esriCommandTypes.esriCmdTypeToolbar)
                return commandItem as ICommandBar;

            return null;
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="RandomSampleExtension"/> is enabled.
        /// </summary>
        private bool Enabled
        {
            get
            {
                var state = State == esriExtensionState.esriESEnabled;
                return state;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [single license mode].
        /// </summary>
        public bool SingleLicenseMode { get; private set; }

        /// <summary>
        /// Public accessors for the Full Extension
        /// </summary>
        public string ProductName
        {
            get { return Settings.Default.ProductName; }
        }

        public string Description
        {
            get { return Settings.Default.ProductExtensionDescription; }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public esriExtensionState State
        {
            get { return _enableState; }
            set
            {
                // Setting the state it already has is ignored, except while the state is still the
                // enum default, so the first assignment always runs through the switch.
                if (_enableState != default(esriExtensionState) && value == _enableState)
                    return;

                switch (value)
                {
                    case esriExtensionState.esriESEnabled:
                    {
                        // An unavailable extension cannot be switched to enabled; the COM
                        // exception is returned to the caller that asked for the change.
                        if (_enableState == esriExtensionState.esriESUnavailable)
                            throw new COMException("Cannot enable extension");

                        _enableState = StateCheck(true);
                    }
                        break;
                    // The enum default is handled the same as Disabled, so an unset state settles
                    // on Disabled.
                    case default(esriExtensionState):
                    case esriExtensionState.esriESDisabled:
                    {
                        var state = StateCheck(false);
                        if (state != _enableState)
                            _enableState = state;
                    }
                        break;
                }

                // Every real state change, including the first one, goes through
                // UpdateExtensionProperty, which adds or removes the menu.
                UpdateExtensionProperty(Enabled);
            }
        }

        /// <summary>
        /// State Check helper method
        /// </summary>
        /// <param name="requestEnable">if set to <c>true</c> [request enable].</param>
        /// <returns></returns>
        private static esriExtensionState StateCheck(bool requestEnable)
        {
            return requestEnable ? esriExtensionState.esriESEnabled : esriExtensionState.esriESDisabled;
        }

        /// <summary>
        /// Method is called automatically whenever the extension is disabled or enabled from an extension
        /// menu and fires an extension event.
        /// </summary>
        private void UpdateExtensionProperty(bool enabled)
        {
            //Because the Desktop Mgr will call the extension before the extension is completely loaded,
            //the menus can end up being added twice. Add a check here to prevent from displaying twice.
            if (isFromStartup)
            {
                isFromStartup = false;
                return;
            }

            if (enabled)
            {
                AddMenu();
            }
            else
            {
               RemoveMenu();
            }
        }
    }
}
