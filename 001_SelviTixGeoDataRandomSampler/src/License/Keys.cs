/*
 * Holds the two initial key strings that KeyManager chooses between at startup.
 */
namespace SelviTix.GeoData.RandomSampler.License
{
	internal class Keys
	{
		internal const string NetworkLicenseKey = "YOUR_NETWORK_LICENSE_INIT_KEY";
		internal const string StandaloneLicenseKey = "YOUR_STANDALONE_LICENSE_INIT_KEY";
	}
}
