/*
 * Drives SuitesController on the shared session and checks the suite list it shows against the
 * session file it writes after each change. Suites are written to .lh files with Serializer, and
 * Saved reads them back as Id:testId=where strings. The first test ends by building a fresh
 * controller, to check that the saved suites load again.
 */
using SelviTix.GeoData.Sentry;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using Xunit;

namespace SelviTix.Tests.Controllers
{
    /// <summary>
    /// The suite list of the program's main window: SuitesController on the session, which writes its suites to
    /// SentrySettings.LastSuitesLocation after each change.
    /// </summary>
    [Collection("Geodatabase")]
    public class SuitesControllerTests : IDisposable
    {
        /// <summary>
        /// Each instance works in its own GUID-named temp folder and points LastSuitesLocation at
        /// session.lh inside it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
        private readonly ErrorView view = new();
        private readonly string sessionFile;

        public SuitesControllerTests()
        {
            Directory.CreateDirectory(folder);
            sessionFile = Path.Combine(folder, "session.lh");
            SentrySettings.Default.LastSuitesLocation = sessionFile;
            SessionManager.Instance.CurrentSuites = new RunSuites();
        }

        public void Dispose()
        {
            SentrySettings.Default.LastSuitesLocation = "";
        }

        internal class ErrorView : IErrorView
        {
            public List<string> Errors { get; } = new();

            public void Error(string message) => Errors.Add(message);
        }

        /// <summary>
        /// Builds a CustomQuery test on the table with no columns, so the where clause is its only
        /// content.
        /// </summary>
        internal static WhereClauseData Query(string table, string where) =>
            new(new TableTestData(table, new string[0], where), TestDataType.CustomQuery);

        internal static SuiteRunData Suite(string id, params TestData[] tests)
        {
            var suite = new SuiteRunData(id, id + " checks");
            foreach (var test in tests)
                suite.Add(test);
            return suite;
        }

        private string WriteSuites(string name, params SuiteRunData[] suites)
        {
            string file = Path.Combine(folder, name);
            new Serializer().Serialize(file, new RunSuites { Data = suites });
            return file;
        }

        /// <summary>
        /// For example, a Poles suite with one test of id 1 reads back as Poles:1=HEIGHT &gt; 50.
        /// </summary>
        private string[] Saved() =>
            ((RunSuites)new Serializer().Deserialize(sessionFile, typeof(RunSuites))).Data
                .Select(s => s.Id + ":" + string.Join(",", s.Tests.Select(t => t.Id + "=" + t.TableOne.WhereClause))).ToArray();

        private static string[] Listed(SuitesController controller) => controller.ListOfSuites.Select(s => s.Id).ToArray();

        [Fact]
        public void SuiteChanges_ArePersistedAndReloaded()
        {
            string first = WriteSuites("first.lh", Suite("Poles", Query("Poles", "HEIGHT > 50"), Query("Poles", "HEIGHT < 5")),
                Suite("Mains", Query("Mains", "DIAMETER > 600")));
            string second = WriteSuites("second.lh", Suite("Hydrants", Query("Hydrants", "ASSETID IS NULL")));
            var controller = new SuitesController(view, SessionManager.Instance);

            // LoadSuite is expected to list the file's suites in file order. ImportSuite then
            // appends the suites from the second file and writes the session file.
            controller.LoadSuite(first);
            Assert.Equal(new[] { "Poles", "Mains" }, Listed(controller));

            controller.ImportSuite(new[] { second });
            Assert.Equal(new[] { "Poles", "Mains", "Hydrants" }, Listed(controller));
            Assert.Equal(new[] { "Poles:1=HEIGHT > 50,2=HEIGHT < 5", "Mains:1=DIAMETER > 600", "Hydrants:1=ASSETID IS NULL" }, Saved());

            // The copy is expected to be appended with Copy of before the name, holding the same
            // tests.
            controller.Copy(0);
            Assert.Equal(new[] { "Poles", "Mains", "Hydrants", "Copy of Poles" }, Listed(controller));
            Assert.Equal("Copy of Poles:1=HEIGHT > 50,2=HEIGHT < 5", Saved()[3]);

            controller.Remove(new List<SuiteRunData> { controller.ListOfSuites[1] });
            Assert.Equal(new[] { "Poles", "Hydrants", "Copy of Poles" }, Listed(controller));
            Assert.Equal(3, Saved().Length);

            controller.AddSuite(Suite("Valves", Query("Valves", "TYPE IS NULL")));
            // ForceAddSuite is expected to replace the existing Poles suite in place.
            // AppendToSuite adds the new tests to Valves, numbering them on from its single test
            // as 2 and 3.
            controller.ForceAddSuite(Suite("Poles", Query("Poles", "HEIGHT > 60")));
            controller.AppendToSuite(Suite("Valves", Query("Valves", "TYPE = 'X'"), Query("Valves", "SIZE < 0")));
            var expected = new[]
            {
                "Poles:1=HEIGHT > 60", "Hydrants:1=ASSETID IS NULL", "Copy of Poles:1=HEIGHT > 50,2=HEIGHT < 5",
                "Valves:1=TYPE IS NULL,2=TYPE = 'X',3=SIZE < 0"
            };
            Assert.Equal(expected, Saved());
            Assert.Equal(expected.Select(s => s.Split(':')[0]), Listed(controller));

            // The next start loads the suites that were persisted.
            SessionManager.Instance.CurrentSuites = new RunSuites();
            var restarted = new SuitesController(view, SessionManager.Instance);
            Assert.Equal(expected.Select(s => s.Split(':')[0]), Listed(restarted));
            Assert.Empty(view.Errors);
        }

        [Fact]
        public void ImportSuite_ReportsAFileThatCannotBeRead()
        {
            var controller = new SuitesController(view, SessionManager.Instance);

            controller.ImportSuite(new[] { Path.Combine(folder, "missing.lh") });

            // A file that cannot be read is expected to give one error, leave the list empty and
            // write no session file.
            Assert.Single(view.Errors);
            Assert.Empty(controller.ListOfSuites);
            Assert.False(File.Exists(sessionFile));
        }
    }
}
