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
        [Theory]
        [InlineData(true, "ArcGIS License Failure")]
        [InlineData(false, "GeoData Sentry")]
        public void StartStopsAtTheArcGisProLicenceOrSaysProIsMissing(bool installed, string title)
        {
            // The registry stand-in holds the InstallDir that Main reads first; an empty registry has none.
            var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location));
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "registry")))
                dir = dir.Parent;
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH",
                installed ? Path.Combine(dir.FullName, "stubs", "registry") : Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName);
            // Main ends with Application.Exit, which closes every form of the process and posts a quit that another
            // thread's dialog may take; so it runs in an application domain of its own, on a thread of its own.
            var domain = AppDomain.CreateDomain("Program", null, AppDomain.CurrentDomain.SetupInformation);
            var thread = new System.Threading.Thread(() => domain.DoCallBack(RunMain));
            // A box left unanswered must not keep the test process alive.
            thread.IsBackground = true;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));

            Assert.Equal(title, domain.GetData("title"));
        }

        private static void RunMain()
        {
            FormDriver.WhenShown<Form>(box =>
            {
                AppDomain.CurrentDomain.SetData("title", box.Text);
                box.Close();
            });
            typeof(SuitesForm).Assembly.GetType("SelviTix.GeoData.Sentry.Ui.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
    }
}
