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
            // Main ends with Application.Exit, which closes every form of the process and posts a quit that another
            // thread's dialog may take; so it runs in an application domain of its own, on a thread of its own.
            var domain = AppDomain.CreateDomain("Program", null, AppDomain.CurrentDomain.SetupInformation);
            var thread = new System.Threading.Thread(() => domain.DoCallBack(RunMain));
            // A box left unanswered must not keep the test process alive.
            thread.IsBackground = true;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));

            Assert.Equal("ArcGIS License Failure", domain.GetData("title"));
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
