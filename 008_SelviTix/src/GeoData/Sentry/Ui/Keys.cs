/*
 * Holds the standalone and network license keys that Program assigns before registering the key
 * manager.
 */
namespace SelviTix.GeoData.Sentry.Ui
{
    class Keys
    {
        internal const string NetworkLicenseKey = "NETWORK_LICENSE_KEY_PLACEHOLDER";
        internal const string StandaloneLicenseKey = "STANDALONE_LICENSE_KEY_PLACEHOLDER";
    }
}
