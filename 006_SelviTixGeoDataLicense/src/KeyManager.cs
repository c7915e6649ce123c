/*
 * Wraps a KeyCheck object that validates the license, with all state kept in static members.
 * Callers set the configuration properties (server address and port, keys, program and module ids,
 * executable path) and then call Register. Register builds a KeyCheck from either the network or
 * the standalone key, opens the key service once, and runs the matching initialization chain,
 * which throws LhLicenseException at the first failed step and may show an activation dialog. The
 * read-only properties turn KeyCheck's numeric fields into enums and display strings, and they
 * need KeyCheck to exist already. UnRegister closes the service that Register opened.
 */
namespace SelviTix.GeoData.License
{
    using System.Reflection;
    using System.Windows.Threading;

    /// <summary>
    /// This class wraps the legacy keycheck.net.dll which handles license validation
    /// </summary>
    [Obfuscation(Feature="renaming", Exclude=true, ApplyToMembers=false)]
    public class KeyManager
    {
        /// <summary>
        /// {0} takes KeyCheck.ErrStr or a specific reason; every exception thrown during
        /// registration uses this format, and Upgrade uses its own.
        /// </summary>
        private const string ErrorMessage = @"Failed to validate license. {0}";
        private const string Unlimited = "Unlimited";
        /// <summary>
        /// Singleton returned by Instance; all other state is static, so only the instance method
        /// IsRegistered needs it.
        /// </summary>
        private static readonly KeyManager instance = new KeyManager();
        /// <summary>
        /// Set to true before the key service is opened, so a second Register call skips opening
        /// and initialization even when the first call threw.
        /// </summary>
        private static bool hasRegistered = false;
        /// <summary>
        /// Passed unchanged as the first KeyCheck constructor argument.
        /// </summary>
        private static uint keyId = 0x7D2030B3;
        private static int moduleId = 0;

        #region Constructor
        /// <summary>
        /// An explicit static constructor keeps the type from being marked beforefieldinit, so the
        /// static fields are initialized when the type is first used.
        /// </summary>
        static KeyManager()
        {
        }
        #endregion

        /// <summary>
        /// Replaced by each Register call; the members below read it without null checks, so they
        /// need Register (or a direct assignment) to have run first.
        /// </summary>
        public static KeyCheck KeyCheck { get; set; }
        /// <summary>
        /// A non-empty value selects NetworkLicenseKey and the network initialization path.
        /// </summary>
        public static string LicenseServerAddress { get; set; }
        /// <summary>
        /// A value of 0 is treated as unset and replaced with 1245 during network initialization.
        /// </summary>
        public static int LicenseServerPort { get; set; }
        public static string LicenseKey { get; set; }
        public static string NetworkLicenseKey { get; set; }
        public static string StandaloneLicenseKey { get; set; }
        public static string ExecutablePath { get; set; }
        public static int ProgramId { get; set; }
        public static int ModuleId { get; set; }

        /// <summary>
        /// Returns NetworkLicenseKey when an address is given and StandaloneLicenseKey when the
        /// address is null or empty.
        /// </summary>
        private static string GetInitialLicenseKey(string licenseServerAddress)
        {
            string licenseKey = StandaloneLicenseKey;
            if (!string.IsNullOrEmpty(licenseServerAddress))
            {
                licenseKey = NetworkLicenseKey;
            }

            return licenseKey;
        }

        [Obfuscation(Feature="renaming", Exclude=true, ApplyToMembers=false)]
        public static KeyManager Instance 
        {
            get
            {
                return instance;
            }
        }

        [Obfuscation(Feature="renaming", Exclude=true, ApplyToMembers=false)]
        public static void Register()
        {
            string licenseKey = GetInitialLicenseKey(LicenseServerAddress);
            // The KeyCheck is created on every call, even when hasRegistered stops the steps below
            // from running again.
            KeyCheck = new KeyCheck(keyId, ProgramId, ModuleId, 0, licenseKey, ExecutablePath);
            
            // The keys are compared as strings. SrvIdx 1 selects the network key service, and the
            // branch below treats an index of 0 as standalone.
            if (licenseKey == NetworkLicenseKey)
            {
                KeyCheck.SrvIdx = 1;
            }

            if (!hasRegistered)
            {
                hasRegistered = true;
                // Opens the key service for the chosen index and throws with the library's error
                // string if that fails.
                if (!KeyCheck.OpenKeySrv(KeyCheck.SrvIdx))
                {
                    throw new LhLicenseException(string.Format(ErrorMessage, KeyCheck.ErrStr));
                }

                // https://www.keycheck.net/product-file/win-net-dll/4-checking-license-key-and-key-service-installed/4-3-how-to-open-license-key-for-first-time-use
                if (KeyCheck.SrvIdx == 0)
                {
                    InitializeStandaloneLicense();
                }
                else
                {
                    InitializeNetworkLicense();
                }
            }
        }

        [Obfuscation(Feature="renaming", Exclude=true, ApplyToMembers=false)]
        public static void UnRegister()
        {
            if (KeyCheck != null)
            {
                if (KeyCheck.SrvIdx == 1)
                {
                    KeyCheck.NetKeyLogout();
                    KeyCheck.NetKeyDisconnect();
                }

                KeyCheck.CloseKeySrv(KeyCheck.SrvIdx);
            }
        }

        /// <summary>
        /// Initializes the license key so that RegistrationId can be read afterward; it ignores
        /// whether the initialization succeeded.
        /// </summary>
        public static void GetRegistrationId()
        {
            InitKey();
        }

        public static string RegistrationId
        {
            get
            {
                return KeyCheck.RegistrationID;
            }
        }

        /// <summary>
        /// Writes LicenseKey to the key, so LicenseKey must be set first. It returns a success
        /// message or the library error when PutLicKey fails, and it throws only when key
        /// initialization fails.
        /// </summary>
        public static string Upgrade()
        {
            string message = string.Empty;
            if (InitKey())
            {
                if (KeyCheck.PutLicKey(LicenseKey))
                {
                    message = "License upgrade successful. Changes will take affect after restarting Application.";
                }
                else
                {
                    message = KeyCheck.ErrStr;
                }
            }
            else
            {
                throw new LhLicenseException(string.Format("Could not initialize license. License Error: {0}", KeyCheck.ErrStr));
            }

            return message;
        }

        /// <summary>
        /// Passes KeyCheck.InitLicKey's success flag straight through.
        /// </summary>
        private static bool InitKey()
        {
            if (!KeyCheck.InitLicKey())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each else-if runs only when every earlier check passed. The order is: initialize the
        /// key, register through the activation dialog if needed, reject a network key, update the
        /// usage limits, and finally enforce the single-instance rule.
        /// </summary>
        private static void InitializeStandaloneLicense()
        {
            // https://www.keycheck.net/product-file/win-net-dll/4-checking-license-key-and-key-service-installed/4-3-how-to-open-license-key-for-first-time-use/4-3-1-standalone-licensing-scheme

            if (!KeyCheck.InitLicKey())
            {
                // The && short-circuits, so the activation dialog opens only when the key is not
                // registered yet.
                throw new LhLicenseException(string.Format(ErrorMessage, KeyCheck.ErrStr));
            }
            else if (!KeyCheck.IsRegistered() && !InputLicKey())
            {
                throw new LhLicenseException(string.Format(ErrorMessage, "Failed to register license."));
            }
            else if (KeyType == KeyType.Network)
            {
                // Destroys the installed network license before throwing, so the next start begins
                // without it.
                KeyCheck.DestroyLicense();
                throw new LhLicenseException(string.Format(ErrorMessage, "A pre-existing Network License existed and was destroyed. Please restart Application after exit."));
            }
            else if (!UpdateKey())
            {
                // UpdateKey may show the activation dialog repeatedly before it gives up.
                throw new LhLicenseException(string.Format(ErrorMessage, KeyCheck.ErrStr));
            }

            // Site licenses allow multiple instances
            if (Product != ProductType.Site)
            {
                // Passes the enum name, for example "Personal", and a count of 1; any nonzero
                // result is taken to mean that another copy is running.
                int instanceLimit = KeyCheck.CheckProcess(Product.ToString(), 1);
                if (instanceLimit != 0)
                {
                    throw new LhLicenseException(string.Format(ErrorMessage, "Can only run one copy of this software at a time."));
                }
            }
        }

        private static void InitializeNetworkLicense()
        {
            // The assigned default stays in LicenseServerPort for later calls.
            if (LicenseServerPort == 0)
            {
                LicenseServerPort = 1245;
            }

            // The address and port must be set on KeyCheck before NetKeyConnect uses them.
            KeyCheck.ServerAddress = LicenseServerAddress;
            KeyCheck.ServerPort = LicenseServerPort;

            if (!KeyCheck.NetKeyConnect())
            {
                string message = string.Format(
                    "Failed to connect to license server at TCP/IP address ({0}) and port ({1}). Make sure License Server is running.",
                    LicenseServerAddress,
                    LicenseServerPort);
                throw new LhLicenseException(string.Format(ErrorMessage, message));
            }
            else if (!KeyCheck.InitLicKey())
            {
                // Unlike the standalone path, a failed limit update below is tried once and throws
                // without showing the activation dialog.
                throw new LhLicenseException(string.Format(ErrorMessage, KeyCheck.ErrStr));
            }
            else if (!KeyCheck.IsRegistered() && !InputLicKey())
            {
                throw new LhLicenseException(string.Format(ErrorMessage, "Product not registered."));
            }
            else if (KeyType == KeyType.Standalone)
            {
                KeyCheck.DestroyLicense();
                throw new LhLicenseException(string.Format(ErrorMessage, "A pre-existing Standalone License existed and was destroyed. Please restart Application after exit."));
            }
            else if (!KeyCheck.UpdateLimitKey())
            {
                throw new LhLicenseException(string.Format(ErrorMessage, KeyCheck.ErrStr));
            }
            else if (!KeyCheck.NetKeyLogin("SelviTix GIS", Product.ToString(), 1))
            {
                throw new LhLicenseException(string.Format(ErrorMessage, KeyCheck.ErrStr));
            }
        }
 
        #region Methods

        /// <summary>
        /// Uses the same test as LicenseMode: only a KeyCheck.LicenseMode of 1 counts as
        /// registered.
        /// </summary>
        public bool IsRegistered()
        {
            if (KeyCheck.LicenseMode == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the single-bit module values 1, 2, 4 and 8 to products; any other value, such as a
        /// combined 6, gives Limited.
        /// </summary>
        public static ProductType Product
        {
            get
            {
                // https://www.keycheck.net/product-file/win-net-dll/4-checking-license-key-and-key-service-installed/4-4-global-variables-to-read-license-setting/4-4-read-license-modules
                switch (KeyCheck.Modules)
                {
                    case 1: //MODULE1_PERSONAL
                        return ProductType.Personal;
                    case 2: //MODULE2_PROFESSION
                        return ProductType.Professional;
                    case 4: //MODULE3_ENTERPRISE
                        return ProductType.Enterprise;
                    case 8: //MODULE4_SITE
                        return ProductType.Site;
                    default:
                        return ProductType.Limited;
                }
            }
        }

        /// <summary>
        /// 1 means Registered, and every other value, including 0, means Evaluation.
        /// </summary>
        public static LicenseType LicenseMode
        {
            get
            {
                if (KeyCheck.LicenseMode == 1)
                {
                    return LicenseType.Registered;
                }

                return LicenseType.Evaluation;
            }
        }

        /// <summary>
        /// Code 2 maps to Network and code 1 to Standalone; any other code stays Unknown.
        /// </summary>
        public static KeyType KeyType
        {
            get
            {
                // https://www.keycheck.net/product-file/win-net-dll/4-checking-license-key-and-key-service-installed/4-4-global-variables-to-read-license-setting/4-4-read-oem-label
                KeyType keyType = KeyType.Unknown;
                switch (KeyCheck.KeyType)
                {
                    case 2: //LICENSE_SRV
                        keyType = KeyType.Network;
                        break;
                    case 1: //LICENSE_KEY
                        keyType = KeyType.Standalone;
                        break;
                }

                return keyType;
            }
        }

        public static string ExecutionsLeft
        {
            get
            {
                // https://www.keycheck.net/product-file/win-net-dll/4-checking-license-key-and-key-service-installed/4-4-global-variables-to-read-license-setting/4-4-read-license-term-of-use
                int executionsLeft = KeyCheck.MaxExec - KeyCheck.ExecCount;
                if (executionsLeft == 9999)
                {
                    return Unlimited;
                }
                return executionsLeft.ToString();
            }
        }

        public static string MaxDaysLeft
        {
            get
            {
                string maxDaysLeft;
                // MaxDay 999 stands for no day limit; otherwise MaxDay 30 with DayCount 12 gives
                // "18".
                if (KeyCheck.MaxDay == 999)
                {
                    maxDaysLeft = Unlimited;
                }
                else
                {
                    maxDaysLeft = (KeyCheck.MaxDay - KeyCheck.DayCount).ToString();
                }

                return maxDaysLeft;
            }
        }

        public static string ExpirationDate
        {
            get
            {
                string expirationDate;
                // A month of 0 means no expiration. Otherwise month, day and year are joined with
                // slashes in that order, without zero padding.
                if (KeyCheck.ExpMonth == 0)
                {
                    expirationDate = "No Expiration Date";
                }
                else
                {
                    expirationDate = string.Concat(
                        KeyCheck.ExpMonth,
                        "/",
                        KeyCheck.ExpDay,
                        "/",
                        KeyCheck.ExpYear);
                }

                return expirationDate;
            }
        }

        public static string MaxUsers
        {
            get
            {
                string maxUsers;
                // Only network keys report a user limit, with 999 shown as Unlimited; standalone
                // and unknown keys give "N/A".
                if (KeyType == KeyType.Network)
                {
                    if (KeyCheck.MaxUser == 999)
                    {
                        maxUsers = Unlimited;
                    }
                    else
                    {
                        maxUsers = KeyCheck.MaxUser.ToString();
                    }
                }
                else
                {
                    maxUsers = "N/A";
                }

                return maxUsers;
            }
        }

        /// <summary>
        /// Retries UpdateLimitKey after each accepted activation dialog and returns false as soon
        /// as the dialog is not accepted, so it keeps looping while the user accepts and the update
        /// still fails.
        /// </summary>
        private static bool UpdateKey()
        {
            while (!KeyCheck.UpdateLimitKey())
            {
                // https://www.keycheck.net/program/go/http://keycheck.net/html/Programming_Guide/ErrorCode_SKeyCheck.htm
                if (!InputLicKey())
                {
                    return false;
                }
            }

            return true;
        }

        private static bool InputLicKey()
        {
            bool keyInputOk = true;

            // The dialog gets the live KeyCheck so the key it enters applies to the current
            // session.
            ActivationWindow activationWindow = new ActivationWindow(KeyCheck);
            activationWindow.ShowDialog();
            // A null DialogResult (closed without a result) and a false result both give false;
            // only true passes.
            if (activationWindow.DialogResult != null && activationWindow.DialogResult.Value)
            {
                keyInputOk = activationWindow.DialogResult.Value;
            }
            else
            {
                keyInputOk = false;
            }

            return keyInputOk;
        }

        #endregion Methods

        #region Private members
        #endregion

    }
}
