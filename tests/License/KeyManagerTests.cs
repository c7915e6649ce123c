/*
 * Sets KeyManager's static settings with no licence server address or port and checks the outcome
 * of Register. It must fail with LhLicenseException when no key service is available, the server
 * index must stay 0, and UnRegister must still return afterwards.
 */
using SelviTix.GeoData.License;
using Xunit;

namespace SelviTix.Tests.License
{
    public class KeyManagerTests
    {
        [Fact]
        public void RegisterIsRefusedByTheKeyServiceAndUnRegisterReturns()
        {
            // Set up as 009's LoadKeyManager sets it up.
            KeyManager.ExecutablePath = typeof(KeyManager).Assembly.Location;
            KeyManager.LicenseServerPort = 0;
            KeyManager.LicenseServerAddress = "";
            KeyManager.StandaloneLicenseKey = "STANDALONE";
            KeyManager.NetworkLicenseKey = "NETWORK";
            KeyManager.ProgramId = 0;
            KeyManager.ModuleId = 0;

            var e = Assert.Throws<LhLicenseException>(() => KeyManager.Register());
            Assert.Equal("Failed to validate license. No licence key service is available.", e.Message);
            // The failed registration leaves the key check's server index at 0.
            Assert.Equal(0, KeyManager.KeyCheck.SrvIdx);

            KeyManager.UnRegister();
        }
    }
}
