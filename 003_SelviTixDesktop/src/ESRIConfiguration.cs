/*
 * Acquires and releases an ArcGIS license for the process through one AoInitialize object. The
 * constructor binds the runtime first, which must happen before the AoInitialize COM object is
 * created. Initialize picks the first product in its list that reports available and initializes
 * it. It raises LhException for any of three failure statuses, then checks out each requested
 * extension against that product. Dispose shuts the license down, so one instance covers the span
 * from Initialize to Dispose.
 */
using System;
using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.Desktop
{
    public class EsriLicense : IDisposable
    {
        readonly IAoInitialize aoInitialize;

        /// <summary>
        /// Products are tried in this order: Engine is preferred over Basic, Basic over Standard,
        /// and Advanced is used only when none of the others is available.
        /// </summary>
        readonly esriLicenseProductCode[] productCodeToVerify = 
            {esriLicenseProductCode.esriLicenseProductCodeEngine,
             esriLicenseProductCode.esriLicenseProductCodeBasic,
             esriLicenseProductCode.esriLicenseProductCodeStandard,
             esriLicenseProductCode.esriLicenseProductCodeAdvanced
            };

         public EsriLicense()
         {
             RuntimeManager.Bind(ProductCode.EngineOrDesktop);
             aoInitialize = new AoInitializeClass();
         }

         public void Initialize()
         {
             Initialize(productCodeToVerify, new esriLicenseExtensionCode[] { });
         }

        public void Initialize(esriLicenseExtensionCode[] esriLicenseExtensionCodes)
        {
            Initialize(productCodeToVerify, esriLicenseExtensionCodes);
        }

        public void Initialize(esriLicenseProductCode[] productCodes, esriLicenseExtensionCode[] esriLicenseExtensionCodes)
        {
            // Engine is only a default. If no product was available, the status stays
            // esriLicenseFailure and the method throws before the extension loop uses this value.
            esriLicenseProductCode esriLicenseProduct = esriLicenseProductCode.esriLicenseProductCodeEngine;
            esriLicenseStatus esriLicenseStatus = esriLicenseStatus.esriLicenseFailure;

            foreach (esriLicenseProductCode esriLicenseProductCode in productCodes)
            {
                // Availability is checked before Initialize, so an unavailable product is skipped
                // rather than attempted.
                if (IsLicenseProductAvailable(esriLicenseProductCode)) 
                {
                    esriLicenseStatus = aoInitialize.Initialize(esriLicenseProductCode);
                    esriLicenseProduct = esriLicenseProductCode;
                    break;
                }
            }

            String exceptionMessage = String.Empty;
            // Only these three statuses abort. Any other status from Initialize lets the method
            // continue to the extensions.
            switch (esriLicenseStatus)
            {
                case esriLicenseStatus.esriLicenseNotLicensed:
                    exceptionMessage = "License Manager could not Initialize a product for you. License Manager says there is an existing initialize already done.";
                    break;
                case esriLicenseStatus.esriLicenseUnavailable:
                    exceptionMessage = "License Manager could not Initialize a product for you. License Manager says its has not been initialized yet so a product cannot be returned.";
                    break;
                case esriLicenseStatus.esriLicenseFailure:
                    exceptionMessage = "Initialization failed because ESRI says it has reached the maximum number of users for this product type.";
                    break;
            }

            if (!String.IsNullOrEmpty(exceptionMessage))
            {
                throw new LhException(exceptionMessage);
            }

            foreach (esriLicenseExtensionCode esriLicenseExtensionCode in esriLicenseExtensionCodes)
            {
                // Extensions are checked against the product that was actually initialized. An
                // available extension is checked out, and one already initialized is accepted as
                // is. Any other status throws, and extensions earlier in the array stay checked
                // out.
                esriLicenseStatus = aoInitialize.IsExtensionCodeAvailable(esriLicenseProduct, esriLicenseExtensionCode);

                if (esriLicenseStatus == esriLicenseStatus.esriLicenseAvailable)
                {
                    esriLicenseStatus licenseStatus = aoInitialize.CheckOutExtension(esriLicenseExtensionCode);

                    if (licenseStatus != esriLicenseStatus.esriLicenseCheckedOut && licenseStatus != esriLicenseStatus.esriLicenseAlreadyInitialized)
                    {
                        throw new LhException("Failed to checkout a license for extension \"{0}\" in exception with license status \"{1}\"", esriLicenseExtensionCode.ToString(), licenseStatus.ToString());
                    }
                }
                else if (esriLicenseStatus != esriLicenseStatus.esriLicenseAlreadyInitialized)
                {
                    throw new LhException("Failed to find a license available for extension \"{0}\"", esriLicenseExtensionCode.ToString());
                }
            }
         }

        // True if an ESRI product license is available
        public bool IsEsriLicenseAvailable
        {
            get
            {
                // Queries the same four products as the default list and stops at the first one
                // reported available. Unlike Initialize, it does not initialize anything.
                bool esriLicenseAvailable = aoInitialize.IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeEngine) == esriLicenseStatus.esriLicenseAvailable ||
                                            aoInitialize.IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeBasic) == esriLicenseStatus.esriLicenseAvailable ||
                                            aoInitialize.IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeStandard) == esriLicenseStatus.esriLicenseAvailable ||
                                            aoInitialize.IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeAdvanced) == esriLicenseStatus.esriLicenseAvailable;

                return esriLicenseAvailable;
            }
        }

        public void Dispose()
        {
            try
            {
                if (aoInitialize != null)
                {
                    // A failure during shutdown is wrapped in LhException, so Dispose itself can
                    // throw.
                    aoInitialize.Shutdown();
                }
            }
            catch (Exception e)
            {
                throw new LhException("Failed to shutdown license.", e);
            }
        }

        bool IsLicenseProductAvailable(esriLicenseProductCode productCode)
        {
            // Only esriLicenseAvailable counts; every other status reported for the product is
            // treated as unavailable.
            return aoInitialize.IsProductCodeAvailable(productCode) == esriLicenseStatus.esriLicenseAvailable;
        }
    }

    public class EsriLicenseException : Exception 
    {
        public EsriLicenseException(String message)
            : base(message) { }

        public EsriLicenseException(String message, Exception innerException)
            : base(message, innerException) { }
    }
}
