/*
 * Edits the tests of a new suite through SuitePropertiesController and checks what Save writes to
 * the session file. Each instance points SentrySettings.LastSuitesLocation at its own temp .lh
 * path and gives the shared session an empty RunSuites. Dispose clears the setting afterwards.
 */
using SelviTix.GeoData.Sentry;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Data;
using Xunit;
using static SelviTix.Tests.Controllers.SuitesControllerTests;

namespace SelviTix.Tests.Controllers
{
    /// <summary>
    /// The suite properties window: SuitePropertiesController editing the tests of a new suite of the session.
    /// </summary>
    [Collection("Geodatabase")]
    public class SuitePropertiesControllerTests : IDisposable
    {
        private readonly string sessionFile =
            Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N") + ".lh");

        public SuitePropertiesControllerTests()
        {
            SentrySettings.Default.LastSuitesLocation = sessionFile;
            SessionManager.Instance.CurrentSuites = new RunSuites();
        }

        public void Dispose()
        {
            SentrySettings.Default.LastSuitesLocation = "";
        }

        private class PropertiesView : ISuitePropertiesView
        {
            public int Updates { get; private set; }

            public void UpdateLastModified() => Updates++;
        }

        [Fact]
        public void TestChanges_AreSavedWithTheSuite()
        {
            var view = new PropertiesView();
            var controller = new SuitePropertiesController(view, null);

            controller.Add(Query("Poles", "HEIGHT > 50"));
            controller.Add(Query("Poles", "HEIGHT < 5"));
            // The edit goes onto a clone, so the list entry changes only through Update.
            var edited = (TestData)controller.ListOfTests[0].Clone();
            edited.TableOne.WhereClause = "HEIGHT > 60";
            controller.Update(0, edited);
            controller.Copy(1);
            // Removing index 1 drops the original second test. The copy keeps id 3, so the ids are
            // expected to stay 1 and 3 rather than be renumbered.
            controller.Remove(new[] { 1 });
            // Edits stay inside the controller until Save is called.
            Assert.Empty(SessionManager.Instance.CurrentSuites.Data);

            controller.Save("Poles", "Pole checks");
            // Saving again under a new name is expected to replace the first saved suite, not add
            // a second one.
            controller.Save("Pole heights", "Pole checks");

            // Two adds, an update, a copy and a remove give five updates; the two saves add none.
            Assert.Equal(5, view.Updates);
            var saved = ((RunSuites)new Serializer().Deserialize(sessionFile, typeof(RunSuites))).Data;
            Assert.Equal("Pole heights", Assert.Single(saved).Id);
            Assert.Equal(new[] { "1:HEIGHT > 60", "3:HEIGHT < 5" }, saved[0].Tests.Select(t => t.Id + ":" + t.TableOne.WhereClause));
        }

        [Fact]
        public void ASuiteNamedLikeOneOfItsTests_IsSaved()
        {
            var controller = new SuitePropertiesController(new PropertiesView(), null);
            controller.Add(Query("Poles", "HEIGHT > 50"));

            controller.Save("1", "The first checks");

            var saved = Assert.Single(((RunSuites)new Serializer().Deserialize(sessionFile, typeof(RunSuites))).Data);
            // A suite id equal to a test id does not stop the save.
            Assert.Equal(("1", "1"), (saved.Id, Assert.Single(saved.Tests).Id));
        }
    }
}
