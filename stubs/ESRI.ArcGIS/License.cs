// Stand-in for the ArcObjects runtime binding and licensing (ESRI.ArcGIS.Version, esriSystem AoInitialize).
// The stand-in itself is the only runtime there is to bind to, and it holds no ArcGIS licence:
// every product and extension is reported as not licensed and nothing is ever checked out.

namespace ESRI.ArcGIS
{
    public enum ProductCode
    {
        Engine,
        Desktop,
        EngineOrDesktop
    }

    public class RuntimeInfo
    {
        internal RuntimeInfo(ProductCode product, string version)
        {
            Product = product;
            Version = version;
        }

        public ProductCode Product { get; }
        public string Version { get; }
    }

    public static class RuntimeManager
    {
        /// <summary>Binds to the stand-in runtime; binding gives no licence.</summary>
        public static bool Bind(ProductCode product)
        {
            ActiveRuntime = new RuntimeInfo(product, typeof(RuntimeManager).Assembly.GetName().Version.ToString());
            return true;
        }

        /// <summary>Null until Bind has been called.</summary>
        public static RuntimeInfo ActiveRuntime { get; private set; }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    public enum esriLicenseProductCode
    {
        esriLicenseProductCodeEngine,
        esriLicenseProductCodeBasic,
        esriLicenseProductCodeStandard,
        esriLicenseProductCodeAdvanced
    }

    public enum esriLicenseExtensionCode
    {
    }

    public enum esriLicenseStatus
    {
        esriLicenseAvailable,
        esriLicenseNotLicensed,
        esriLicenseUnavailable,
        esriLicenseFailure,
        esriLicenseAlreadyInitialized,
        esriLicenseCheckedOut
    }

    public interface IAoInitialize
    {
        esriLicenseStatus Initialize(esriLicenseProductCode productCode);
        esriLicenseStatus IsProductCodeAvailable(esriLicenseProductCode productCode);
        esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode);
        esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode);
        void Shutdown();
    }

    /// <summary>Always refuses: no product or extension is licensed here.</summary>
    public class AoInitialize : IAoInitialize
    {
        public esriLicenseStatus Initialize(esriLicenseProductCode productCode) => esriLicenseStatus.esriLicenseNotLicensed;
        public esriLicenseStatus IsProductCodeAvailable(esriLicenseProductCode productCode) => esriLicenseStatus.esriLicenseNotLicensed;
        public esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode productCode, esriLicenseExtensionCode extensionCode) => esriLicenseStatus.esriLicenseNotLicensed;
        public esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode extensionCode) => esriLicenseStatus.esriLicenseNotLicensed;
        public void Shutdown() { }
    }

    public class AoInitializeClass : AoInitialize
    {
    }
}
