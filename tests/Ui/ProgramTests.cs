using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SelviTix.GeoData.Sentry.Ui;
using Xunit;

namespace SelviTix.Tests.Ui
{
    [Collection("Ui")]
    public class ProgramTests
    {
        [Fact]
        public void StartFindsArcGisProAndStopsAtItsLicence()
        {
            // The registry stand-in holds the InstallDir that Main reads first.
            var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location));
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "registry")))
                dir = dir.Parent;
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir.FullName, "stubs", "registry"));
            string title = null;
            var main = typeof(SuitesForm).Assembly.GetType("SelviTix.GeoData.Sentry.Ui.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);

            // Main ends with Application.Exit, so it runs on a thread of its own.
            var thread = new System.Threading.Thread(() =>
            {
                FormDriver.WhenShown<Form>(box =>
                {
                    title = box.Text;
                    box.Close();
                });
                main.Invoke(null, null);
            });
            // A box left unanswered must not keep the test process alive.
            thread.IsBackground = true;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            // Main's Application.Exit posts a quit to the UI threads' shared window; it is taken here, while this
            // thread has no form open, or it would close the next test's form.
            Application.DoEvents();

            Assert.Equal("ArcGIS License Failure", title);
        }
    }
}
