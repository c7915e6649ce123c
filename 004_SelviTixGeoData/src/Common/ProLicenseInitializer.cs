/*
 * Starts the ArcGIS Pro core host for a standalone process; on failure it returns false and keeps
 * the exception message in LicenseMessage.
 */
using ArcGIS.Core.Hosting;

using System;

namespace SelviTix.GeoData.Common
{
    public class ProLicenseInitializer
    {
        public String LicenseMessage { get; set; }

        public bool InitializeApplication()
        {
            try
            {
                Host.Initialize();
            }
            catch (Exception ex)
            {
                LicenseMessage = ex.Message;
                return false;
            }
            return true;
        }
    }
}
