/*
 * Defines the product, license and key enums that the license code maps KeyCheck values to, plus a
 * singleton that holds feature flags. CreateSentry and CreateModeler each overwrite one group of
 * flags, together with the shared databasePersonalOnly, on the single instance and return that
 * instance. The read-only properties expose those flags. The private constructor starts every flag
 * as false.
 */
namespace SelviTix.GeoData.License
{
    /// <summary>
    /// Personal through Site are single bits that match the module values in KeyManager.Product.
    /// Limited is 5, which is not a single bit, and KeyManager.Product returns it for any unmatched
    /// module value.
    /// </summary>
    public enum ProductType
    {
        Personal = 1,
        Professional = 2,
        Enterprise = 4,
        Site = 8,
        Limited = 5,
    }

    public enum LicenseType
    {
        Evaluation = 0,
        Registered = 1,
    }

    /// <summary>
    /// The numeric values match the KeyCheck.KeyType codes that KeyManager.KeyType maps: 1 is
    /// standalone and 2 is network.
    /// </summary>
    public enum KeyType
    {
        Unknown = 0,
        Standalone = 1,
        Network = 2,
    }

    public class ProductManager
    {
        #region Constructor
        /// <summary>
        /// Created eagerly when the type is first used; the private constructor leaves this as the
        /// only instance.
        /// </summary>
        private static readonly ProductManager instance = new ProductManager();
 
        private ProductManager()
        {          
            databasePersonalOnly = false;
            testPropertiesRemoveSpatial = false;
            testPropertiesRemoveLogical = false;
            testGenerationRemoveLogicalConnectivity = false;
            report = false;
            compare = false;
            update = false;
        }
        #endregion Constructor

        #region Properties

        public static ProductManager Instance
        {
            get
            {
                return instance;
            }
        }
        
        public static ProductType ProductType
        {
            get
            {
                return productType;
            }
        }

        #region Sentry

        /// <summary>
        /// Writes onto the shared instance and returns it rather than creating a new object. Flags
        /// set by an earlier CreateModeler stay in place, except databasePersonalOnly, which both
        /// methods write.
        /// </summary>
        public ProductManager CreateSentry(
            bool databasePersonalOnly,
            bool testPropertiesRemoveSpatial,
            bool testPropertiesRemoveLogical,
            bool testGenerationRemoveLogicalConnectivity)
        {
            this.databasePersonalOnly = databasePersonalOnly;
            this.testPropertiesRemoveSpatial = testPropertiesRemoveSpatial;
            this.testPropertiesRemoveLogical = testPropertiesRemoveLogical;
            this.testGenerationRemoveLogicalConnectivity = testGenerationRemoveLogicalConnectivity;

            return instance;
        }

        #endregion Sentry

        #region Modeler 

        /// <summary>
        /// Calling this after CreateSentry overwrites DatabasePersonalOnly: CreateSentry(true, ...)
        /// followed by CreateModeler(false, ...) leaves it false, while the Sentry test flags stay
        /// unchanged.
        /// </summary>
        public ProductManager CreateModeler(
            bool databasePersonalOnly,
            bool report,
            bool compare,
            bool update)
        {
            this.databasePersonalOnly = databasePersonalOnly;
            this.report = report;
            this.compare = compare;
            this.update = update;

            return instance;
        }

        #endregion Modeler

        #region Sentry

        public bool DatabasePersonalOnly
        {
            get
            {
                return databasePersonalOnly;
            }
        }

        public bool TestPropertiesRemoveSpatial
        {
            get
            {
                return testPropertiesRemoveSpatial;
            }
        }

        public bool TestPropertiesRemoveLogical
        {
            get
            {
                return testPropertiesRemoveLogical;
            }
        }

        public bool TestGenerationRemoveLogicalConnectivity
        {
            get
            {
                return testGenerationRemoveLogicalConnectivity;
            }
        }

        #endregion Sentry

        #region Modeler

        public bool Report
        {
            get
            {
                return report;
            }
        }

        public bool Compare
        {
            get
            {
                return compare;
            }
        }

        public bool Update
        {
            get
            {
                return update;
            }
        }

        #endregion Modeler

        #endregion Properties

        #region Methods
        #endregion Methods

        #region Private members

        /// <summary>
        /// These flags are written only by the constructor and the two Create methods, and
        /// databasePersonalOnly is shared by both groups.
        /// </summary>
        private bool databasePersonalOnly;
        private bool testPropertiesRemoveSpatial;
        private bool testPropertiesRemoveLogical;
        private bool testGenerationRemoveLogicalConnectivity;
        private bool report;
        private bool compare;
        private bool update;
        private static ProductType productType; 
        
        #endregion Private members

    }
}
