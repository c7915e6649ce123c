/*
 * Binds the ArcGIS Desktop runtime, records its version and checks out the first available
 * ArcObjects license, trying Engine, then Basic, Standard and Advanced. Construction throws
 * EsriLicenseException when no product is available or when initialization reports not licensed,
 * unavailable or failure. After that it tries an optional ArcFM license loaded by reflection; any
 * error there is swallowed and SupportsArcFM stays false. Dispose shuts the ESRI license down.
 */
using System;
using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;
using log4net;
using SelviTix.MMInterfaces;

namespace SelviTix.GeoData.Common.Util
{
	public class EsriLicense : IDisposable
    {
		readonly IAoInitialize aoLicense;

      bool _supportsArcFm = false;

		public ESRI.ArcGIS.esriSystem.esriLicenseProductCode LicenseType   // the ESRI license product that was initialized
        { get; set; }

		public EsriLicense()
		{
			// bind to the desktop runtime before checking out the license
			RuntimeManager.Bind(ProductCode.Desktop);

			var ao = RuntimeManager.ActiveRuntime;
			Version = ao.Version;

			aoLicense = new AoInitialize();

			esriLicenseStatus status;

			// The order sets the preference: Engine is taken whenever it is available, even if
			// higher desktop levels are also available.
			if (IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeEngine)) // Intialize license
			{
				status = aoLicense.Initialize(esriLicenseProductCode.esriLicenseProductCodeEngine);
				LicenseType = esriLicenseProductCode.esriLicenseProductCodeEngine;
			}
			else if (IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeBasic))
			{
				status = aoLicense.Initialize(esriLicenseProductCode.esriLicenseProductCodeBasic);
				LicenseType = esriLicenseProductCode.esriLicenseProductCodeBasic;
			}
			else if (IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeStandard))
			{
				status = aoLicense.Initialize(esriLicenseProductCode.esriLicenseProductCodeStandard);
				LicenseType = esriLicenseProductCode.esriLicenseProductCodeStandard;
			}
			else if (IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeAdvanced))
			{
				status = aoLicense.Initialize(esriLicenseProductCode.esriLicenseProductCodeAdvanced);
				LicenseType = esriLicenseProductCode.esriLicenseProductCodeAdvanced;
			}
			else
			{
				throw new EsriLicenseException("ESRI license not available.");
			}

			var message = string.Empty;

			// Only these three statuses throw; any other status returned by Initialize falls
			// through with an empty message and construction continues.
			switch (status)
			{
				case esriLicenseStatus.esriLicenseNotLicensed:
					message = "Not licensed for this product.";
					break;
				case esriLicenseStatus.esriLicenseUnavailable:
					message = "There are insufficient licenses to run.";
					break;
				case esriLicenseStatus.esriLicenseFailure:
					message = "Unexpected license failure please contact your administrator.";
					break;
			}

			if (!string.IsNullOrEmpty(message)) {
				throw new EsriLicenseException(message);
			}

		    try {
		      // The ArcFM license is optional here: errors that InitializeArcFmLicense rethrows
		      // are discarded, so construction still succeeds without it.
		      _supportsArcFm = InitializeArcFmLicense();
		    } catch (Exception) {
		    }
		}

      /// <summary>
      ///  Detect and Initiate Designer License
      ///  
      ///  Loads MMFunctions.dll from the directory of this assembly
      /// and creates the ArcFM license initializer from the type it contains.
      /// </summary>
      public static bool InitializeArcFmLicense() {
        // Returns true only when the type is found, implements ILicenseInitializer and its
        // Initialize returns true; a type lacking the interface gives false. A missing DLL or type
        // throws, and the error is rethrown carrying only the inner message.
        try {
          var arcFmDllAssembly = Activator.CreateInstance(System.Reflection.Assembly.LoadFrom(
System.IO.Path.Combine(
  System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SelviTix.MMFunctions.dll")).
  GetType("SelviTix.MMFunctions.ArcFmLicenseInitializer")) as ILicenseInitializer;

          if (arcFmDllAssembly != null && arcFmDllAssembly.Initialize()) {
            return true;
          }
        } catch (Exception ex) {
          throw new Exception("An exception occurred while determining ArcFM license: " + ex.Message);
        }

        return false;
      }


    public string Version { get; set; }


      public bool SupportsArcFM {
        get { return _supportsArcFm; }
      }

      public void Dispose()
      {
         try
         {
            if (aoLicense != null)
               aoLicense.Shutdown();
         }
         catch (Exception ex)
         {
            // A Shutdown failure surfaces as EsriLicenseException, with the original exception
            // kept as the inner exception.
            throw new EsriLicenseException("Failed shutting down esri license.", ex);
         }
      }

      /// <summary>
      /// Only esriLicenseAvailable counts as available; every other status for the product is
      /// treated as not available.
      /// </summary>
      bool IsProductCodeAvailable(esriLicenseProductCode productCode)
      {
         return aoLicense.IsProductCodeAvailable(productCode) == esriLicenseStatus.esriLicenseAvailable;
      }
   }
}
