/*
 * Each test gets a fresh geodatabase built from Poles.sql, its own temporary folder, an empty
 * suite list on the session singleton and a shown SuitesForm; xUnit creates a new class instance
 * per test, so none of this is shared between tests. Tests drive the form through named controls
 * and tool strip items, queuing a FormDriver.WhenShown handler before the click that opens a
 * dialog, since that handler is what fills the dialog and closes it. Results are read back through
 * the form's private controller field, fetched by reflection. Dispose closes the form before
 * deleting both folders.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelviTix.GeoData.Sentry;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Ui;
using SelviTix.GeoData.Sentry.Ui.SelectionControls;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Ui
{
    /// <summary>
    /// The window program's jobs, begun behind the licence gates with new SuitesForm() on a .gdb
    /// made from Poles.sql, and driven through the forms' own buttons.
    /// </summary>
    [Collection("Ui")]
    public class SuitesFormTests : IDisposable
    {
        /// <summary>
        /// Guid format "N" gives 32 hex digits with no hyphens, so parallel or repeated runs never
        /// share a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "selvitix-ui-" + Guid.NewGuid().ToString("N"));
        private readonly string gdbPath;
        private readonly SuitesForm form;

        public SuitesFormTests()
        {
            Directory.CreateDirectory(folder);
            TestGdb.InitializeLog();
            // Create returns a path inside a directory of its own, which Dispose deletes whole;
            // the status label test expects the file name to be Poles.gdb.
            gdbPath = TestGdb.Create("../Ui/Poles.sql", "Poles");
            // The settings and the session's suite list are set before the form is built, so
            // nothing left on the shared singleton by an earlier test leaks in and any suites file
            // the form writes lands in this test's folder.
            SentrySettings.Default.LastSuitesLocation = Path.Combine(folder, "suites.lh");
            SessionManager.Instance.CurrentSuites = new RunSuites();
            form = new SuitesForm();
            form.Show();
        }

        public void Dispose()
        {
            // The form is closed and disposed before the folders are removed.
            form.Close();
            form.Dispose();
            Directory.Delete(folder, true);
            Directory.Delete(Path.GetDirectoryName(gdbPath), true);
        }

        /// <summary>The window's suite list controller.</summary>
        private SuitesController Controller =>
            (SuitesController)typeof(SuitesForm).GetField("controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        /// <summary>
        /// Items[name] matches on the item's Name and returns null for an unknown name, so a
        /// misspelt button fails here with a NullReferenceException; PerformClick raises the same
        /// Click a user's click would.
        /// </summary>
        private void ToolClick(string name)
        {
            form.Find<ToolStrip>("toolStrip").Items[name].PerformClick();
        }

        /// <summary>
        /// Connects straight through the session manager with an empty second argument, skipping
        /// ConnectForm for tests that only need a live connection.
        /// </summary>
        private void Connect()
        {
            SessionManager.Instance.GeodatabaseManager.Connect(gdbPath, "");
        }

        /// <summary>
        /// Clearing first leaves exactly one row selected; First throws if no row matches, which
        /// fails the test early.
        /// </summary>
        private static void SelectRow(DataGridView grid, Func<DataGridViewRow, bool> which)
        {
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(which).Selected = true;
        }

        /// <summary>Adds a test of the type in the open suite form, filled in by the action.</summary>
        private static void AddTest(SuitePropertiesForm suite, TestDataType type, Action<TestPropertiesForm> fill)
        {
            // Single throws unless exactly one combo item carries the requested TestDataType in
            // its LhValue.
            var types = suite.Find<ComboBox>("testTypeComboBox");
            types.SelectedItem = types.Items.Cast<LhListItem>().Single(item => (TestDataType)item.LhValue == type);
            // The handler is queued before the add button is pressed, because that press opens the
            // test form and only the handler fills it and presses OK.
            FormDriver.WhenShown<TestPropertiesForm>(test =>
            {
                fill(test);
                test.Press("okButton");
            });
            suite.Press("addTestButton");
        }

        /// <summary>
        /// Builds the suite in code, adds it through the controller, then returns the instance the
        /// controller holds, found by Id, rather than the local one; a duplicate name makes Single
        /// throw.
        /// </summary>
        private SuiteRunData AddSuite(string name, params TestData[] tests)
        {
            var suite = new SuiteRunData(name, "");
            foreach (var test in tests)
                suite.Add(test);
            Controller.AddSuite(suite);
            return Controller.ListOfSuites.Single(s => s.Id == name);
        }

        private static TestData CustomQuery(string table, string where)
        {
            // The global:: qualified name resolves WhereClauseData from the root namespace
            // regardless of the using directives above. The table has no second-array entries, the
            // given where clause and NAME as its only column.
            return new global::SelviTix.GeoData.Sentry.Data.Sentry.WhereClauseData(new TableTestData(table, new string[0], where, new[] { "NAME" }),
                TestDataType.CustomQuery);
        }

        [Fact]
        public void ConnectThroughTheConnectFormShowsTheGeodatabase()
        {
            FormDriver.WhenShown<ConnectForm>(connect =>
            {
                connect.Find<TextBox>("geodatabaseLocationBox").Text = gdbPath;
                connect.Press("okButton");
            });
            // The ConnectForm handler is already queued, so the click opens the form, fills the
            // location and confirms it.
            ToolClick("connectButton");

            Assert.True(SessionManager.Instance.GeodatabaseManager.IsConnected);
            Assert.Equal(gdbPath, SentrySettings.Default.LastConnection);
            Assert.Contains("Poles.gdb", form.Find<StatusStrip>("statusStrip").Items["connectionStatusLabel"].Text);
        }

        [Fact]
        public void ConnectFormAsksForAnOwnerOnlyForAnSdeConnection()
        {
            using (var connect = new ConnectForm("", false))
            {
                connect.Show();
                var location = connect.Find<TextBox>("geodatabaseLocationBox");
                var owner = connect.Find<TextBox>("ownerTextBox");
                var ok = connect.Find<Button>("okButton");

                // A .sde location turns the owner box on and keeps OK off until an owner is typed.
                location.Text = Path.Combine(folder, "server.sde");
                Assert.True(owner.Enabled);
                Assert.False(ok.Enabled);
                owner.Text = "gis";
                Assert.True(ok.Enabled);

                // Switching to a file geodatabase turns the owner box off and empties it, and OK
                // is allowed without it.
                location.Text = gdbPath;
                Assert.False(owner.Enabled);
                Assert.Equal("", owner.Text);
                Assert.True(ok.Enabled);

                // A relative path is refused: OK goes off again.
                location.Text = "relative.gdb";
                Assert.False(ok.Enabled);
                connect.Close();
            }
        }

        [Fact]
        public void NewSuiteGetsTestsThroughTheirRunControlsAndOneIsEditedAndOneRemoved()
        {
            Connect();
            FormDriver.WhenShown<SuitePropertiesForm>(suite =>
            {
                suite.Find<TextBox>("nameTextBox").Text = "Pole checks";
                // Four tests are added in order: Column Length, Custom Query, Duplicate and
                // Geometry.
                AddTest(suite, TestDataType.ColumnLength, test =>
                {
                    test.Find<ComboBox>("tablesComboBox").SelectText("Poles");
                    test.Find<ComboBox>("columnToTestComboBox").SelectText("NAME");
                    test.Find<TextBox>("lengthTextBox").Text = "10";
                });
                AddTest(suite, TestDataType.CustomQuery, test =>
                {
                    test.Find<ComboBox>("tablesComboBox").SelectText("Poles");
                    test.Find<TextBox>("sqlQueryTextBox").Text = "HEIGHT > 50";
                });
                AddTest(suite, TestDataType.Duplicate, test =>
                    test.Find<ComboBox>("featureClassComboBox").SelectedIndex = 1);
                AddTest(suite, TestDataType.Geometry, test =>
                    test.Find<ComboBox>("featureClassComboBox").SelectedIndex = 0);

                var grid = suite.Find<DataGridView>("testsGrid");
                // Column 1 of the tests grid shows each test type's display name.
                SelectRow(grid, row => (string)row.Cells[1].Value == "Column Length");
                // Queued before the edit button so the edit form opens already showing the stored
                // length of 10, which is then changed to 12.
                FormDriver.WhenShown<TestPropertiesForm>(test =>
                {
                    Assert.Equal("10", test.Find<TextBox>("lengthTextBox").Text);
                    test.Find<TextBox>("lengthTextBox").Text = "12";
                    test.Press("okButton");
                });
                suite.Press("editTestButton");
                // Removing the last of the four leaves the other tests at Ids 1, 2 and 3.
                SelectRow(grid, row => (string)row.Cells[1].Value == "Geometry");
                suite.Press("removeTestButton");
                suite.Press("okButton");
            });
            ToolClick("newSuiteButton");

            var saved = Controller.ListOfSuites.Single(s => s.Id == "Pole checks");
            Assert.Equal(new[] { "ColumnLength", "CustomQuery", "Duplicate" }, saved.Tests.Select(t => t.TestDataType.ToString()));
            Assert.Equal(new[] { "1", "2", "3" }, saved.Tests.Select(t => t.Id));
            // The column length test keeps its length in TableOne.WhereClause, so the edit to 12
            // shows up there.
            Assert.Equal("12", saved.Tests[0].TableOne.WhereClause);
            Assert.Equal("Poles", saved.Tests[2].TableOne.Name);
        }

        [Fact]
        public void SavedSuitesLoadBackFromTheLhFile()
        {
            AddSuite("Saved", CustomQuery("Poles", "HEIGHT > 50"));
            var file = Path.Combine(folder, "saved.lh");

            // The round trip clears the controller first, so whatever is listed afterwards can
            // only have come from the file.
            form.SaveSuites(file);
            Controller.ClearSuites();
            Assert.Empty(Controller.ListOfSuites);
            form.LoadSuites(file);

            var loaded = Controller.ListOfSuites.Single();
            Assert.Equal("Saved", loaded.Id);
            Assert.Equal("HEIGHT > 50", loaded.Tests.Single().TableOne.WhereClause);
            // Loading makes the loaded file the remembered suites location.
            Assert.Equal(file, SentrySettings.Default.LastSuitesLocation);
        }

        [Fact]
        public void CopyAndRemoveChangeTheSuiteList()
        {
            AddSuite("Original", CustomQuery("Poles", "HEIGHT > 50"));
            var grid = form.Find<DataGridView>("suitesGrid");

            // The row is found by its bound SuiteRunData Id, not by its position.
            SelectRow(grid, row => ((SuiteRunData)row.DataBoundItem).Id == "Original");
            ToolClick("copySuiteButton");
            // Selecting again makes sure the remove acts on the original and not on whatever row
            // the copy left selected.
            SelectRow(grid, row => ((SuiteRunData)row.DataBoundItem).Id == "Original");
            ToolClick("removeSuiteButton");

            // The copy is named by prefixing "Copy of " to the original Id.
            Assert.Equal(new[] { "Copy of Original" }, Controller.ListOfSuites.Select(s => s.Id));
        }

        [Fact]
        public void GenerateWizardAddsAGeneratedSuite()
        {
            Connect();
            FormDriver.WhenShown<GenerateWizardForm>(wizard =>
            {
                var types = wizard.Find<ListBox>("testTypeListBox");
                // Geometry needs no options, so Next then Finish generates with the defaults.
                types.SelectedItem = types.Items.Cast<LhListItem>().Single(i => (TestDataType)i.LhValue == TestDataType.Geometry);
                wizard.Press("nextButton");
                wizard.Press("finishButton");
            });
            ToolClick("generateButton");

            var generated = Controller.ListOfSuites.Single();
            // One test per feature class in Poles.sql; the names are sorted so the order the
            // wizard uses does not matter.
            Assert.Equal(new[] { "Lines", "Poles" }, generated.Tests.Select(t => t.TableOne.Name).OrderBy(n => n));
            Assert.All(generated.Tests, t => Assert.Equal("Geometry", t.TestDataType.ToString()));
        }

        [Fact]
        public void UniqueValuesAreGeneratedForTheColumnsChosenInTheUniqueDialog()
        {
            Connect();
            FormDriver.WhenShown<GenerateWizardForm>(wizard =>
            {
                var types = wizard.Find<ListBox>("testTypeListBox");
                types.SelectedItem = types.Items.Cast<LhListItem>().Single(i => (TestDataType)i.LhValue == TestDataType.UniqueMultipleColumn);
                wizard.Press("nextButton");
                // This handler is queued between Next and Finish, so it drives the column dialog
                // that opens after Next, choosing the NAME column only.
                FormDriver.WhenShown<GenerateUniqueDialog>(unique =>
                {
                    var columns = unique.Find<ListBox>("uniqueColumnsListBox");
                    columns.SelectedIndex = columns.FindStringExact("NAME");
                    unique.Press("okButton");
                });
                wizard.Press("finishButton");
            });
            ToolClick("generateButton");

            var generated = Controller.ListOfSuites.Single();
            Assert.Equal(new[] { "Lines", "Poles" }, generated.Tests.Select(t => t.TableOne.Name).OrderBy(n => n));
            // Every generated test carries exactly the one column chosen in the dialog.
            Assert.All(generated.Tests, t => Assert.Equal("NAME", t.TableOne.Columns.Single()));
        }

        [Fact]
        public void GeometricNetworkTestsAreGeneratedForTheNetworkTheWizardOffers()
        {
            // A second geodatabase holding a geometric network replaces the Poles connection for
            // this test only.
            string networkGdb = TestGdb.Create("../Controllers/network.sql", "network");
            SessionManager.Instance.GeodatabaseManager.Connect(networkGdb, "");
            string offered = null;
            FormDriver.WhenShown<GenerateWizardForm>(wizard =>
            {
                var types = wizard.Find<ListBox>("testTypeListBox");
                types.SelectedItem = types.Items.Cast<LhListItem>().Single(i => (TestDataType)i.LhValue == TestDataType.JunctionToEdge);
                wizard.Press("nextButton");
                // The value box on the options step is read to see which network the wizard offers
                // by default.
                offered = wizard.Find<TextBox>("valueTextBox").Text;
                wizard.Press("finishButton");
            });
            // Events left by the forms of earlier tests are handled first, or the wizard's own loop
            // takes them and closes at once.
            Application.DoEvents();
            ToolClick("generateButton");

            Assert.Equal("Water_Net", offered);
            var generated = Controller.ListOfSuites.Single();
            // The suite Id combines the test type's description with the offered network name.
            Assert.Equal("Geometric Network Connectivity Suite (Junction - Edge) - Water_Net", generated.Id);
            Assert.All(generated.Tests, t => Assert.Equal(TestDataType.JunctionToEdge, t.TestDataType));
            // The extra geodatabase's folder is removed here, since Dispose deletes only the Poles
            // one.
            Directory.Delete(Path.GetDirectoryName(networkGdb), true);
        }

        [Fact]
        public void WizardStepsEnableBackNextAndFinishAndCheckTheOptions()
        {
            Connect();
            // The wizard is built directly on the form's controller so its buttons can be checked
            // step by step without a handler.
            using (var wizard = new GenerateWizardForm(Controller))
            {
                wizard.Show();
                Assert.False(wizard.Find<Button>("backButton").Enabled);
                Assert.False(wizard.Find<Button>("finishButton").Enabled);

                var types = wizard.Find<ListBox>("testTypeListBox");
                types.SelectedItem = types.Items.Cast<LhListItem>().Single(i => (TestDataType)i.LhValue == TestDataType.ColumnLength);
                // After Next the options step is the last, so Next goes off.
                wizard.Press("nextButton");
                Assert.True(wizard.Find<Panel>("optionsPanel").Visible);
                Assert.False(wizard.Find<Button>("nextButton").Enabled);

                // "ten" is not a whole number: Finish shows the error, keeps the wizard open and
                // adds no suite.
                wizard.Find<TextBox>("valueTextBox").Text = "ten";
                wizard.Press("finishButton");
                Assert.Equal("The column length must be a whole number.", wizard.Find<Label>("errorLabel").Text);
                Assert.Empty(Controller.ListOfSuites);

                // Back returns to the first step, where Back is off and Next is on again.
                wizard.Press("backButton");
                Assert.True(wizard.Find<Panel>("typePanel").Visible);
                Assert.False(wizard.Find<Button>("backButton").Enabled);
                Assert.True(wizard.Find<Button>("nextButton").Enabled);
            }
        }

        [Fact]
        public void RunningASuiteWritesTheReportThatTheQueueOpens()
        {
            Connect();
            AddSuite("Tall poles", CustomQuery("Poles", "HEIGHT > 50"));
            // The only suite is selected by matching any row.
            SelectRow(form.Find<DataGridView>("suitesGrid"), row => true);
            form.Find<TextBox>("reportFolderTextBox").Text = folder;
            form.Find<TextBox>("reportNameTextBox").Text = "Report1";

            // The run happens in the background, so the queue is polled while messages are pumped
            // instead of being read at once.
            form.Press("runButton");

            var queue = form.Find<ListView>("queueListView");
            // Subitem 1 holds the run state, 2 the completion code and 3 the report path.
            Assert.True(FormDriver.PumpUntil(() => queue.Items.Count == 1 && queue.Items[0].SubItems[1].Text == RunState.Completed.ToString()));
            var item = queue.Items[0];
            // The run is expected to end Failed for this query on the Poles data, and a report
            // file is still written.
            Assert.Equal(CompletionCode.Failed.ToString(), item.SubItems[2].Text);
            Assert.True(File.Exists(item.SubItems[3].Text));
            // Once a completed item is selected, opening its report is allowed and stopping is
            // not.
            item.Selected = true;
            Assert.True(form.Find<Button>("openReportButton").Enabled);
            Assert.False(form.Find<Button>("stopButton").Enabled);
        }
    }
}
