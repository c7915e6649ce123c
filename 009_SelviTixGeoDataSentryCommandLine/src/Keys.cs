/*
 * Holds the standalone and network license key strings that LoadKeyManager passes to
 * License.KeyManager before it registers.
 */
namespace SelviTix.GeoData.Sentry.CommandLine
{
    class Keys
    {
        internal const string NetworkLicenseKey = "NETWORK_LICENSE_KEY_PLACEHOLDER";
        internal const string StandaloneLicenseKey = "STANDALONE_LICENSE_KEY_PLACEHOLDER";
    }
}
