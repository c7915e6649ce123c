using SelviTix.GeoData.Common;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SelviTix.GeoData.Sentry.Ui
{
    internal static class Program
    {
        #region Private Static Fields

        private static ProLicenseInitializer m_licenseInitializer = new ProLicenseInitializer();
        private static string _arcgisProInstallPath;

        #endregion Private Static Fields

        #region Public Constants

        public const string ARCGISPROKEY = @"SOFTWARE\ESRI\ArcGISPro";
        #endregion Public Constants

        #region Private Methods

        [STAThread]
        private static void Main()
        {
            // A missing install throws here; its message is shown below before the application exits.
            try
            {
                // Detect ArcGIS Pro install location from registry
                _arcgisProInstallPath = GetArcGISProInstallFolder();
                // The handler must be attached before InitializeApplication runs, because that is
                // the first point where Pro API assemblies outside the application folder may be
                // requested.
                AppDomain.CurrentDomain.AssemblyResolve += ResolveProAssemblyPath;
                if (!m_licenseInitializer.InitializeApplication())
                {
                    MessageBox.Show(m_licenseInitializer.LicenseMessage +
                                    "\n\nThis application could not initialize with the correct ArcGIS license and will " +
                                    "shutdown. Please launch ArcGIS Pro to initialize the license", @"ArcGIS License Failure");
                    // No message loop is running yet, so returning from Main is what actually ends
                    // the process.
                    Application.Exit();
                    return;
                }

                try
                {
                    // Registered like the command line does; a refusal is shown, then the
                    // application ends.
                    LoadKeyManager();
                    Application.Run(new SuitesForm());
                }
                catch (License.LhLicenseException ex)
                {
                    MessageBox.Show(ex.Message, @"GeoData Sentry License");
                }
                finally
                {
                    License.KeyManager.UnRegister();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"GeoData Sentry");
            }
        }

        private static void LoadKeyManager()
        {
            License.KeyManager.ExecutablePath = Assembly.GetExecutingAssembly().Location;
            License.KeyManager.LicenseServerPort = SentrySettings.Default.LicenseServerPort;
            License.KeyManager.LicenseServerAddress = SentrySettings.Default.LicenseServerAddress.Trim();
            License.KeyManager.StandaloneLicenseKey = Keys.StandaloneLicenseKey;
            License.KeyManager.NetworkLicenseKey = Keys.NetworkLicenseKey;
            License.KeyManager.ProgramId = 0;
            License.KeyManager.ModuleId = 0;
            License.KeyManager.Register();
        }
        /// <summary>
        /// Find the root folder where the ArcGIS Pro app is installed 
        /// </summary>
        /// <exception cref="Exception"></exception>
        private static string GetArcGISProInstallFolder()
        {
            try
            {
                // A missing key makes OpenSubKey return null, and the resulting exception becomes
                // the install message below.
                return (string)Registry.LocalMachine.OpenSubKey(ARCGISPROKEY).GetValue("InstallDir");
            }
            catch (Exception)
            {
                throw new Exception("Please make sure that ArcGIS Pro is installed");
            }
        }
        /// <summary>
        /// Resolve the assemblylocation of the ArcGIS Pro .NET API that exist outside the application folder (..\bin)
        /// </summary>
        private static Assembly ResolveProAssemblyPath(object sender, ResolveEventArgs args)
        {
            // Assembly requested may contain specific version info
            var requestedAssembly = new AssemblyName(args.Name);
            // Only the simple name is kept, so any version or culture in the request is ignored
            // when probing the bin folder.
            var requestedAssemblyName = requestedAssembly.Name + ".dll";

            // ArcGIS Pro API assemblies are located in its binary root folder
            string requestedAssemblypath = Path.Combine(Path.Combine(_arcgisProInstallPath, "bin"), requestedAssemblyName);

            // Returning null lets the runtime keep looking elsewhere or fail the load normally.
            return File.Exists(requestedAssemblypath) ? Assembly.LoadFrom(requestedAssemblypath) : null;
        }
        #endregion Private Methods
    }
}
