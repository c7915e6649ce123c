/*
 * Wraps one static KeyCheck object to license the sampler either through a license server or as a
 * standalone install. The static constructor picks the initial key and server index based on
 * whether a license server address is configured. Register opens the key server at that index,
 * runs the matching initialization path, and passes the resulting product tier to ProductManager.
 * Both paths share the same steps: load the key, ask for a license through RegistrationForm when
 * the key is unregistered, reject a key of the other kind, and update usage limits. The properties
 * turn KeyCheck's numeric fields into display values, and UnRegister closes whatever Register
 * opened.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.License
{
	/// <summary>
	/// Main logic class for handling License tracking
	/// </summary>
	[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
	public class KeyManager
	{
		/// <summary>
		/// Created once in the static constructor, so every caller shares one manager and the one
		/// static KeyCheck.
		/// </summary>
		private static readonly KeyManager instance;
		private static readonly KeyCheck keycheck;
		private const string ErrorMessage = "Failed to validate license. {0}";
		public const string SingleLicenseMessage = "Can only run one copy of this software at a time.";
		private const string  Unlimited = "Unlimited";
		/// <summary>
		/// Set before any check runs, so a Register call that throws is not retried by later calls
		/// on the same instance.
		/// </summary>
		private bool hasRegistered = false;

		static KeyManager()
		{
			instance = new KeyManager();
			var initialKey = GetInitialLicenseKey();
			string filePath = typeof(KeyManager).Assembly.Location;

			keycheck = new KeyCheck(2099261619, 2, 0, 0, initialKey, filePath);

			// Register treats SrvIdx 0 as standalone and any other value as network, while
			// UnRegister logs out of the network only for 1.
			if ( initialKey == Keys.NetworkLicenseKey )
			{
                keycheck.SrvIdx = 1;
			}
		}

		/// <summary>
		/// Returns the network key when RandomSamplerConfig has a license server address; a null or
		/// empty address gives the standalone key.
		/// </summary>
		private static string GetInitialLicenseKey()
		{
            string licenseKey = Keys.StandaloneLicenseKey;

            if ( !String.IsNullOrEmpty( RandomSamplerConfig.Instance.LicenseServerAddress ) )
            {
                licenseKey = Keys.NetworkLicenseKey;
			}
			return licenseKey;
		}

		public static KeyManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Any failure either throws LhLicenseException or logs and rethrows, and SetProductManager
		/// is then skipped, so ProductManager is only updated after a fully successful
		/// registration.
		/// </summary>
		public void Register()
		{
			if ( hasRegistered )
			{
				return;
			}

			hasRegistered = true;

			if ( keycheck.OpenKeySrv(keycheck.SrvIdx) == false )
			{
				RandomSamplerLogger.Instance.Error("OpenKeySrv failure: " + keycheck.ErrStr);
				throw new LhLicenseException(String.Format(ErrorMessage, keycheck.ErrStr));
			}

			if ( keycheck.SrvIdx == 0 )
			{
				try
				{
					InitializeStandaloneLicense();
				}
				catch (Exception ex)
				{
					RandomSamplerLogger.Instance.Error("InitializeStandaloneLicense failure: " + ex.Message);
					// A bare throw keeps the original stack trace for the caller.
					throw;
				}
			}
			else
			{
				try
				{
					InitializeNetworkLicense();
				}
				catch ( Exception ex2 )
				{
					RandomSamplerLogger.Instance.Error("InitializeNetworkLicense failure: " + ex2.Message);
					throw;
				}
			}

			SetProductManager();
		}

		/// <summary>
		/// A network session is logged out and disconnected before the key server is closed; a
		/// standalone session only closes it.
		/// </summary>
		public void UnRegister()
		{
			if ( keycheck == null )
			{
				return;
			}
			
			if (keycheck.SrvIdx == 1)
			{
				keycheck.NetKeyLogout();
				keycheck.NetKeyDisconnect();
			}

			keycheck.CloseKeySrv(keycheck.SrvIdx);
		}

		/// <summary>
		/// Loads the license state and then stores the new key. Success only asks for a restart,
		/// because Product and ProductManager are not refreshed here. A rejected key shows ErrStr
		/// in a message box instead of throwing.
		/// </summary>
		public void Upgrade(string licenseKey)
		{
            if (keycheck.InitLicKey() == false)
            {
                throw new LhLicenseException(string.Format("Could not initialize license. License Error: {0}", keycheck.ErrStr));
            }

			if (keycheck.PutLicKey(licenseKey))
			{
				MessageBox.Show("GeoData Random Sampler must be restarted.  Please restart ArcMap.",
								"Updated license", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(keycheck.ErrStr, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Properties

		/// <summary>
		/// Maps the Modules codes 1, 4 and 8 to Personal, Enterprise and Site; any other value,
		/// such as 0 or 5, gives Limited.
		/// </summary>
		public ProductType Product
		{
			get
			{
				switch (keycheck.Modules)
				{
					case 1:
						return ProductType.Personal;
					case 4:
						return ProductType.Enterprise;
					case 8:
						return ProductType.Site;
					default:
						return ProductType.Limited;
				}
			}
		}

		public string RegistrationId
		{
			get { return keycheck.RegistrationID; }
		}

		/// <summary>
		/// A KeyCheck key type of 1 is Standalone, 2 is Network, and anything else is Unknown.
		/// </summary>
		public KeyType KeyType
		{
			get
			{
				KeyType keyType = KeyType.Unknown;

				switch ( keycheck.KeyType )
				{
					case 2:
						keyType = KeyType.Network;
						break;
					case 1:
						keyType = KeyType.Standalone;
						break;
				}
				return keyType;
			}
		}

		/// <summary>
		/// A MaxDay of 999 means no day limit; otherwise the result is the days remaining, so
		/// MaxDay 30 and DayCount 12 give "18".
		/// </summary>
		public string MaxDaysLeft
		{
			get
			{
                if (keycheck.MaxDay == 999)
                {
					return Unlimited;
                }

				return (keycheck.MaxDay - keycheck.DayCount).ToString();
			}
		}

		/// <summary>
		/// An ExpMonth of 0 means no expiry; otherwise the date is formatted as month/day/year
		/// without zero padding.
		/// </summary>
		public string ExpirationDate
		{
			get
			{
				if (keycheck.ExpMonth == 0)
				{
					return "No Expiration Date";
				}

				return keycheck.ExpMonth + "/" +
					   keycheck.ExpDay + "/" +
					   keycheck.ExpYear;
			}
		}

		/// <summary>
		/// Only network keys report a user count, where 999 means unlimited; any other key type
		/// gives "N/A".
		/// </summary>
		public string MaxUsers
		{
			get
			{
				if (KeyType == KeyType.Network)
				{
					return (keycheck.MaxUser == 999) ? Unlimited : keycheck.MaxUser.ToString();
				}

				return "N/A";
			}
		}

		/// <summary>
		/// Set only by InitializeNetworkLicense, so for standalone licenses these stay null and 0.
		/// </summary>
		public string LicenseServerAddress { get; set; }
		public int LicenseServerPort { get; set; }

		#endregion

		#region Initialization

		/// <summary>
		/// The order matters: connect to the server, load the key, register if needed, reject a
		/// standalone key, update limits, then log in. A standalone key found here is destroyed,
		/// and the user must restart.
		/// </summary>
		private void InitializeNetworkLicense()
		{
			LicenseServerAddress =  RandomSamplerConfig.Instance.LicenseServerAddress;
            // The port defaults to 1245 when the config leaves it unset.
            LicenseServerPort = RandomSamplerConfig.Instance.LicenseServerPort ?? 1245;
            keycheck.ServerAddress = LicenseServerAddress;
			keycheck.ServerPort = LicenseServerPort;

			if ( keycheck.NetKeyConnect() == false )
			{
				RandomSamplerLogger.Instance.Error("NetKeyConnect failure: " + keycheck.ErrStr);	
				string msg =
					String.Format(
						"Failed to connect to license server at TCP/IP address ({0}) and port ({1}). Make sure License Server is running.",
                        LicenseServerAddress, LicenseServerPort);

				throw new LhLicenseException(String.Format(ErrorMessage, msg));
			}

			if ( keycheck.InitLicKey() == false )
			{
                RandomSamplerLogger.Instance.Error("InitLicKey failure: " + keycheck.ErrStr);
			    throw new LhLicenseException(String.Format(ErrorMessage, keycheck.ErrStr));
			}

			// Short-circuit evaluation means the registration dialog appears only when the loaded
			// key is not registered.
			if (!keycheck.IsRegistered() && !InputLicKey())
			{
				throw new LhLicenseException(String.Format(ErrorMessage, "Product not registered."));
			}

			if (KeyType == KeyType.Standalone)
			{
				keycheck.DestroyLicense();
				throw new LhLicenseException(
					String.Format(ErrorMessage,
								  "A pre-existing Standalone License existed and was destroyed. Please restart ArcMap."));
			}

			if (!keycheck.UpdateLimitKey())
			{
				RandomSamplerLogger.Instance.Error("UpdateLimitKey failure: " + keycheck.ErrStr);
				throw new LhLicenseException(String.Format(ErrorMessage, keycheck.ErrStr));
			}

			// Logs in under Product's enum name, for example "Enterprise", so Product must already
			// reflect the loaded key.
			if (keycheck.NetKeyLogin("GeoData Random Sampler", Product.ToString(), 1) == false)
			{
				RandomSamplerLogger.Instance.Error("NetKeyLogin failure: " + keycheck.ErrStr);
				throw new LhLicenseException(String.Format(ErrorMessage, keycheck.ErrStr));
			}
		}

		/// <summary>
		/// Follows the network path without a server connection. After limits are updated, products
		/// other than Site are refused when CheckProcess returns anything but 0.
		/// </summary>
		private void InitializeStandaloneLicense()
		{
			if ( keycheck.InitLicKey() == false )
			{
				RandomSamplerLogger.Instance.Error("InitLicKey failure: " + keycheck.ErrStr);
				throw new LhLicenseException(String.Format(ErrorMessage, keycheck.ErrStr));
			}

			if ( !keycheck.IsRegistered() && !InputLicKey() )
			{
				throw new LhLicenseException(String.Format(ErrorMessage, "Failed to register license."));
			}

			if ( KeyType == KeyType.Network )
			{
				keycheck.DestroyLicense();
				throw new LhLicenseException(
					String.Format(ErrorMessage,
								  "A pre-existing Network License existed and was destroyed. Please restart ArcMap."));
			}

            if (!UpdateKey())
            {
                RandomSamplerLogger.Instance.Error("UpdateKey failure: " + keycheck.ErrStr);
                throw new LhLicenseException(String.Format(ErrorMessage, keycheck.ErrStr));
            }

			if (Product != ProductType.Site)
			{
				int k = keycheck.CheckProcess(Product.ToString(), 1);
				if (k != 0)
				{
					throw new LhLicenseException(String.Format(ErrorMessage, SingleLicenseMessage));
				}
			}
		}

		/// <summary>
		/// Loops until UpdateLimitKey(1) succeeds. Each failure is logged and shown, and the user
		/// may then enter a new key; cancelling the dialog or entering a rejected key returns
		/// false.
		/// </summary>
		private static bool UpdateKey()
		{
			while (!keycheck.UpdateLimitKey(1))
			{
				RandomSamplerLogger.Instance.Error("UpdateLimitKey failure: " + keycheck.ErrStr);

				string errorMessage = keycheck.ErrStr;

			    // An error mentioning the execution limit is replaced with a product-specific
			    // message before it is shown.
			    if (keycheck.ErrStr.Contains("execution limit"))
			    {
			        errorMessage =  "GeoData Random Sampler has reached its execution limit, please contact support@vendor.example";
			    }

                MessageBox.Show(errorMessage, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				if (!InputLicKey())
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Shows the dialog with the registration id filled in. Returns true only when the user
		/// clicks Ok and KeyCheck accepts the typed key; cancelling returns false without logging.
		/// </summary>
		private static bool InputLicKey()
		{
			var registrationForm = new RegistrationForm();
			registrationForm.registrationTextBox.Text = keycheck.RegistrationID;
			registrationForm.licenseTextBox.Text = "";

			bool result = false;
			if (registrationForm.ShowDialog() == DialogResult.OK)
			{
				result = keycheck.PutLicKey(registrationForm.licenseTextBox.Text);
				if (!result)
				{
					RandomSamplerLogger.Instance.Error("PutLicKey failed: " + keycheck.ErrStr);
				}
			}
			return result;
		}

		private void SetProductManager()
		{
			ProductManager.Instance.Create(Product);
		}

		#endregion
	}
}
