/*
 * Checks the extension as ArcMap starts it. Without a usable licence, start-up shows the key
 * manager's refusal, and the Manage Samples command stays disabled until a site licence is set.
 * The About form shows the assembly, the product type and the active view.
 */
using System.Windows.Forms;
using SelviTix.GeoData.RandomSampler.License;
using SelviTix.GeoData.RandomSampler.UI;
using SelviTix.Tests.Ui;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class ExtensionTests
    {
        [Fact]
        public void StartedInArcMapTheExtensionShowsTheKeyManagersRefusalAndItsCommandsStayDisabledUntilLicensed()
        {
            // A Limited product is set first so the commands begin disabled. The host has no
            // sample table, which the later click runs into.
            ProductManager.Instance.Create(ProductType.Limited);
            var host = SamplerMap.Open(withSampleTable: false);

            using (var messageBoxes = new MessageBoxes())
            {
                host.Start();
                Assert.Equal(new[] { "Failed to validate license. No licence key service is available." }, messageBoxes.Texts);
            }

            var menu = Assert.Single(host.Menus);
            Assert.Equal("GeoData Random Sampler", menu.Caption);
            var manageSamples = Assert.Single(menu.Items, c => c.ProgId == "SelviTix.GeoData.RandomSampler.Commands.ManageSamplesCommand");
            Assert.False(manageSamples.Command.Enabled);

            SamplerMap.License();
            Assert.True(manageSamples.Command.Enabled);
            using (var messageBoxes = new MessageBoxes())
            {
                // Once licensed, but with no GeoDataRandomSamples table, the command reports that
                // it cannot reach the table.
                manageSamples.Command.OnClick();
                Assert.Equal(
                    new[] { "Failed to access Random Sampler Table (GeoDataRandomSamples).  Make sure you have permissions and the table was built correctly using ArcCatalog." },
                    messageBoxes.Texts);
            }
        }

        [Fact]
        public void AboutShowsTheAssemblyTheProductAndTheLicencesProductType()
        {
            var host = SamplerMap.Open(withSampleTable: false).Started();
            string text = null;

            // The handler is registered before the click that shows the About form. It reads the
            // label and then closes the form with OK.
            FormDriver.WhenShown<SelviTixAboutForm>(about =>
            {
                text = about.Find<Label>("aboutLabel").Text;
                about.Press("okButton");
            });
            host.Command("AboutCommand").OnClick();

            Assert.Equal(
                "SelviTix.GeoData.RandomSampler 1.1.0.0\r\n\r\nSelviTix GIS GeoData Random Sampler\r\nCopyright © SelviTix GIS, Inc. 2017\r\n\r\n"
                + "Product type: Site\r\nExtension: AboutCommand\r\nActive view: MapClass",
                text);
        }
    }
}
