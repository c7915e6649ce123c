using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;

using SelviTix.Desktop;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.License;
using SelviTix.GeoData.RandomSampler.ViewModels;

namespace SelviTix.GeoData.RandomSampler.Commands
{
  /// <summary>
  /// The ProgId and Guid identify this command in the registry, so changing either registers it as
  /// a different command and existing toolbar placements no longer find it.
  /// </summary>
  [ProgId("SelviTix.GeoData.RandomSampler.Commands.RandomSampleTableGenerateCommand")]
  [Guid("E2AECDD0-624E-4063-BBAC-E32A106788F0")]
  public class RandomSampleTableGenerateCommand : AbstractLicenseCommand, ICommand
  {
    //Local storage variables.
    Bitmap mBitmap;
    IntPtr mHBitmap;
    IGxApplication gxApp;
    bool loadedKeyManager;

    #region COM Registration Function(s)

    [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
    private static extern bool DeleteObject(IntPtr hObject);

    /// <summary>
    /// Runs during COM registration and places the command in the catalog application's command
    /// category.
    /// </summary>
    [ComRegisterFunction()]
    private static void Reg(string regKey)
    {
      GxCommands.Register(regKey);
    }

    /// <summary>
    /// Counterpart of Reg; removes the category entry when the assembly is unregistered.
    /// </summary>
    [ComUnregisterFunction()]
    private static void Unreg(string regKey)
    {
      GxCommands.Unregister(regKey);
    }

    #endregion

    /// <summary>
    /// Destructor for the instance of the RandomSampleTableGenerateCommand
    /// </summary>
    ~RandomSampleTableGenerateCommand()
    {
      // Frees the GDI bitmap handle made by the Bitmap getter. Zero means no handle was ever
      // created.
      if (mHBitmap.ToInt32() != 0)
        DeleteObject(mHBitmap);
    }

    /// <summary>
    /// Used to attempt to generate a new Random Sample table.
    /// </summary>
    public void OnClick()
    {
      // Enabled only returns true while the selection is an IGxDatabase, so this cast relies on
      // the command being clicked only while enabled.
      IGxDatabase database = (IGxDatabase)gxApp.SelectedObject;

      try
      {
        //Attempt to create table
        IFeatureWorkspace workspace = (IFeatureWorkspace)database.Workspace;
        ITable existingTable = null;

        try
        {
          // OpenTable throws when the table is absent. The swallowed exception leaves
          // existingTable null, which is read as "not there yet, create it".
          existingTable = workspace.OpenTable("GeoDataRandomSamples");
        }
        catch
        {
        }

        bool readyToCreateTable = false;

        if (existingTable == null)
          readyToCreateTable = true;
        else
        {
          DialogResult result = MessageBox.Show(@"The custom table 'GeoDataRandomSamples' already exists.  Do you wish to regenerate it? If Yes, all samples stored in the existing table will be lost.", @"GeoData Random Sampler", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
          // Answering No leaves readyToCreateTable false, so the existing table and its samples
          // are kept and nothing is created.
          if (result == DialogResult.Yes)
          {
            //Attempt to drop table
            IDataset dataset = (IDataset)existingTable;
            // Deleting frees the name GeoDataRandomSamples for the new table. Every stored sample
            // is gone once this runs.
            dataset.Delete();

            readyToCreateTable = true;
          }
        }

        //Create the table
        if (readyToCreateTable)
        {
          GdrsTableFactory.CreateNewTable(workspace);
          UiManager.ShowUiMessage("Random Sample Table Generated.");
        }
      }
      catch (Exception ex)
      {
        var uiHandler = new UiUpdateHandler();
        uiHandler.InvokeMessage(new UiUpdateMessage(String.Concat("Unexpected exception was caught loading the Random Sampler Menu.  Error Message: ", ex.Message), ex));
      }
    }

    /// <summary>
    /// Registers the KeyManager and reports any failure to the user.
    /// </summary>
    private static void LoadKeyManager()
    {
      try
      {
        KeyManager.Instance.Register();
      }
      catch (LhException ex)
      {
        var uiHandler = new UiUpdateHandler();
        uiHandler.InvokeMessage(new UiUpdateMessage(ex.Message, ex));
      }
      catch (Exception ex)
      {
        //General catch all just in case.
        var uiHandler = new UiUpdateHandler();
        uiHandler.InvokeMessage(new UiUpdateMessage(string.Concat("Unexpected exception was caught loading the Random Sampler Menu.  Error Message: ", ex.Message), ex));
      }
    }

    private static void UnloadKeyManager()
    {
      KeyManager.Instance.UnRegister();
    }

    /// <summary>
    /// Command Message
    /// </summary>
    public string Message
    {
      get { return "GeoData Random Sampler Table Generator"; }
    }

    public int Bitmap
    {
      get
      {
        // The handle is returned as an int for the framework, and the finalizer releases the most
        // recent one.
        mBitmap = new Bitmap(GetType().Assembly.GetManifestResourceStream("RandomSampler.MISC16B.ICO"));

        if (mBitmap != null)
          mHBitmap = mBitmap.GetHbitmap();

        return mHBitmap.ToInt32();
      }
    }

    /// <summary>
    /// Called when the command is created.
    /// </summary>
    /// <param name="hook">A reference to the hook application(always the application object)</param>
    public void OnCreate(object hook)
    {
      if (hook is IGxApplication)
        gxApp = hook as IGxApplication;
    }

    /// <summary>
    /// Command Caption
    /// </summary>
    public string Caption
    {
      get { return "GeoData Random Sampler Table Generator"; }
    }

    /// <summary>
    /// Parent application or tool's category name.  
    /// </summary>
    public string Category
    {
      get { return Settings.Default.ProductCategory; }
    }

    /// <summary>
    /// Command Tooltip
    /// </summary>
    public string Tooltip
    {
      get { return Message; }
    }

    /// <summary>
    /// Command Context Help ID.
    /// </summary>
    public int HelpContextID
    {
      get { return 0; }
    }

    /// <summary>
    /// The unique command name. You can use this name to create a shortcut key for the command.
    /// </summary>
    public string Name
    {
      get { return Message; }
    }

    /// <summary>
    /// Command Checked property
    /// </summary>
    public bool Checked
    {
      get { return false; }
    }

    /// <summary>
    /// Command Enabled property
    /// </summary>
    public override bool Enabled
    {
      get
      {
        // The key manager is registered on the first Enabled query, once per instance. The flag is
        // set even when registration reports an error, so it is not retried.
        if (!loadedKeyManager)
        {
          LoadKeyManager();

          loadedKeyManager = true;
        }

        // Both conditions must hold: a database is selected, and the license covers that
        // database's workspace.
        return gxApp.SelectedObject is IGxDatabase && ProductManager.Instance.IsWorkspaceSupportedWithLicense(((IGxDatabase)gxApp.SelectedObject).Workspace);
      }
    }

    /// <summary>
    /// Command Help Link
    /// </summary>
    public string HelpFile
    {
      get { return null; }
    }
  }
}
