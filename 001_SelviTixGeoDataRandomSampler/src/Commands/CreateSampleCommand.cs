/*
 * A map command that leads the user from creating a random sample to viewing it. OnCreate keeps
 * the application hook and reads single-license mode from the extension registered under the
 * product category, and Enabled uses that flag. OnClick runs a fixed chain of steps: it checks
 * that the map has layers and that the sample table is available, shows the create dialog, then
 * the manage dialog, and finally opens the grid for the chosen sample. Each step returns early
 * when its condition fails. LhException messages are shown as they are; any other exception is
 * shown with a generic prefix.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;

using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.GeoData.RandomSampler.Domain;
using ESRI.ArcGIS.Catalog;
using SelviTix.Desktop;


namespace SelviTix.GeoData.RandomSampler.Commands
{
    [Guid("141DD9D3-C62D-4CD9-8317-174F815774A1")]
    [ProgId("SelviTix.GeoData.RandomSampler.Commands.CreateSampleCommand")]
    public class CreateSampleCommand : AbstractLicenseCommand, ICommand
    {
      /// <summary>
      /// Set in OnCreate from the extension. When it is true, Enabled returns false whatever the
      /// base license check says.
      /// </summary>
      bool singleLicenseMode;
      #region Class Factory Methods

      [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
      private static extern bool DeleteObject(IntPtr hObject);

      /// <summary>
      /// Runs during COM registration and adds the class key to the MxCommands category, so the map
      /// application can list the command.
      /// </summary>
      [ComRegisterFunction]
      private static void Reg(string regKey)
      {
        MxCommands.Register(regKey);
      }

      [ComUnregisterFunction]
      private static void Unreg(string regKey)
      {
        MxCommands.Unregister(regKey);
      }

      #endregion
      /// <summary>
      /// The finalizer frees this GDI handle only when it is nonzero.
      /// </summary>
      private IntPtr m_hBitmap = new IntPtr(0);

      private IApplication mxApp;

      ~CreateSampleCommand()
      {
        if (m_hBitmap.ToInt32() != 0)
          DeleteObject(m_hBitmap);
      }

      public void OnClick()
      {
        try
        {
          var mxDoc = (IMxDocument)mxApp.Document;
          // An empty map stops the command before any dialog opens.
          if (mxDoc.FocusMap.LayerCount == 0)
          {
            UiManager.ShowUiMessage("The current map has no layers to sample.");
            return;
          }

          // No message is shown here when this returns false; the command simply ends.
          if (!UiManager.IsRandomSamplerTableAvailable(mxApp))
            return;

          ICreateSampleView view = new CreateSampleView(mxApp);
          view.ShowDialog();
          // The dialog may close without a sample being created; the manage step is then skipped.
          if (!view.SampleCreated)
            return;

          var manageView = new ManageSamplesView(mxApp);
          manageView.ShowDialog();
          // A SelectedSampleId of 0 means no sample was picked.
          if (manageView.SelectedSampleId == 0)
            return;

          int sampleId = manageView.SelectedSampleId;

          // Exceptions from opening the grid are caught here, so they never reach the handlers
          // below.
          try
          {
            UiManager.ShowRandomSampleGridForm(mxApp, sampleId);
          }
          catch (Exception)
          {
          }
        }
        catch (LhException ex)
        {
          var uiHandler = new UiUpdateHandler();
          uiHandler.InvokeMessage(new UiUpdateMessage(ex.Message, ex));
        }
        catch (Exception ex)
        {
          var uiHandler = new UiUpdateHandler();
          uiHandler.InvokeMessage(new UiUpdateMessage(string.Format("Unhandled exception occured during operation. Message: {0}", ex.Message), ex));
        }
      }

      public string Message
      {
        get
        {
          return "Create Sample";
        }
      }

      public int Bitmap
      {
        get
        {
          return 0;
        }
      }

      /// <summary>
      /// mxApp is set only when the hook is a map application. The extension is found by the same
      /// name that Category returns, and its cast assumes it is a RandomSampleExtension.
      /// </summary>
      public void OnCreate(object hook)
      {
        if (hook is IMxApplication)
        {
          mxApp = hook as IApplication;
          RandomSampleExtension ext = (RandomSampleExtension)mxApp.FindExtensionByName(Settings.Default.ProductCategory);
          singleLicenseMode = ext.SingleLicenseMode;
        }
      }

      public string Caption
      {
        get
        {
          return Message;
        }
      }

      public string Tooltip
      {
        get
        {
          return Message;
        }
      }

      public int HelpContextID
      {
        get
        {
          return 0;
        }
      }

      public string Name
      {
        get
        {
          return "Create Random Sample";
        }
      }

      public bool Checked
      {
        get
        {
          return false;
        }
      }

      /// <summary>
      /// The command is disabled in single-license mode and whenever the base license check fails.
      /// </summary>
      public override bool Enabled
      {
        get
        {
          if (singleLicenseMode || !base.Enabled)
            return false;

          return true;
        }
      }

      public string HelpFile
      {
        get
        {
          return null;
        }
      }

      public string Category
      {
        get
        {
          return Settings.Default.ProductCategory;
        }
      }
    }
}
