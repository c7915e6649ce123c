/*
 * Opens the test editor for a test type, sometimes on a saved test, and fills its controls by name
 * through FormDriver. Each test then reads IsValid and Data from the settings panel or presses OK
 * and reads the editor's Data. Every test gets a fresh geodatabase built from Poles.sql, connected
 * through the shared session, and deleted again in Dispose. These tests share that session, which
 * is why the "Ui" collection runs them one after another.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui;
using SelviTix.GeoData.Sentry.Ui.RunControls;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Ui
{
    /// <summary>
    /// What each settings panel accepts (IsValid) and the test it builds (Data), in the test editor
    /// on the connected .gdb made from Poles.sql.
    /// </summary>
    [Collection("Ui")]
    public class RunControlTests : IDisposable
    {
        /// <summary>
        /// The .gdb made for this test; Dispose deletes its whole folder.
        /// </summary>
        private readonly string gdbPath;

        public RunControlTests()
        {
            TestGdb.InitializeLog();
            gdbPath = TestGdb.Create("../Ui/Poles.sql", "Poles");
            // SessionManager.Instance is shared, so each test reconnects it to its own fresh
            // geodatabase before any editor opens.
            SessionManager.Instance.GeodatabaseManager.Connect(gdbPath, "");
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(gdbPath), true);
        }

        private static TestPropertiesForm Editor(TestDataType type, TestData test = null)
        {
            var editor = new TestPropertiesForm(type, test);
            // The editor is shown, not only built, so the tests drive a visible form; the caller's
            // using block disposes it.
            editor.Show();
            return editor;
        }

        /// <summary>The settings panel of the test type that the editor shows.</summary>
        private static RunControl SettingsPanel(TestPropertiesForm editor)
        {
            // This assumes the panel's first control is the settings RunControl; the cast throws
            // otherwise.
            return (RunControl)editor.Find<Panel>("runControlPanel").Controls[0];
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Recursive, listing each child before its own descendants, so a grid nested at any
            // depth is found.
            return parent.Controls.Cast<Control>().SelectMany(child => Descendants(child).Prepend(child));
        }

        [Fact]
        public void ColumnLengthNeedsTableColumnAndWholeLength()
        {
            using (var editor = Editor(TestDataType.ColumnLength))
            {
                editor.Find<ComboBox>("tablesComboBox").SelectText("Inspections");
                editor.Find<ComboBox>("columnToTestComboBox").SelectText("NOTE");
                // 1.5 is refused because the length must be a whole number.
                editor.Find<TextBox>("lengthTextBox").Text = "1.5";
                Assert.False(SettingsPanel(editor).IsValid);

                editor.Find<TextBox>("lengthTextBox").Text = "40";
                editor.Find<CheckBox>("allowNullChkBox").Checked = true;
                Assert.True(SettingsPanel(editor).IsValid);
                var data = (WhereClauseData)SettingsPanel(editor).Data;
                Assert.Equal(TestDataType.ColumnLength, data.TestDataType);
                // The length is carried in the WhereClause of TableOne: "40".
                Assert.Equal(("Inspections", "NOTE", "40"), (data.TableOne.Name, data.TableOne.Columns.Single(), data.TableOne.WhereClause));
                Assert.True(data.AllowNull);
            }
        }

        [Theory]
        [InlineData("HEIGHT > 50", true)]
        [InlineData("  ", false)]
        [InlineData("HEIGHT > 50 or 1 = 1; drop table Poles", false)]
        [InlineData("NAME = 'x'; Delete from Poles", false)]
        [InlineData("drop table Poles", false)]
        public void CustomQueryRefusesEmptyAndChangingSql(string sql, bool valid)
        {
            using (var editor = Editor(TestDataType.CustomQuery))
            {
                editor.Find<ComboBox>("tablesComboBox").SelectText("Poles");
                editor.Find<TextBox>("sqlQueryTextBox").Text = sql;

                // Data is read only for valid input. Empty text and text with a second statement,
                // such as "; drop table Poles", are refused.
                Assert.Equal(valid, SettingsPanel(editor).IsValid);
                if (valid)
                    Assert.Equal(("Poles", sql), (SettingsPanel(editor).Data.TableOne.Name, SettingsPanel(editor).Data.TableOne.WhereClause));
            }
        }

        [Theory]
        [InlineData(TestDataType.Duplicate)]
        [InlineData(TestDataType.Geometry)]
        public void FeatureClassPanelsKeepTheFeatureClassFilterAndLocators(TestDataType type)
        {
            using (var editor = Editor(type))
            {
                editor.Find<ComboBox>("featureClassComboBox").SelectText("Poles");
                // The padded text is saved trimmed, as "HEIGHT > 5".
                editor.Find<TextBox>("featureWhereClauseTextBox").Text = " HEIGHT > 5 ";
                // Choosing the first column yields exactly one reference column.
                editor.Find<ListBox>("columnsListBox").SelectedIndex = 0;

                Assert.True(SettingsPanel(editor).IsValid);
                var data = SettingsPanel(editor).Data;
                Assert.Equal(type, data.TestDataType);
                Assert.Equal(("Poles", "HEIGHT > 5"), (data.TableOne.Name, data.TableOne.WhereClause));
                Assert.Single(data.TableOne.ReferenceColumns);
            }
        }

        [Fact]
        public void CutbackNeedsANumericAngle()
        {
            using (var editor = Editor(TestDataType.Cutback))
            {
                editor.Find<ComboBox>("featureClassComboBox").SelectText("Lines");
                // "steep" is not a number, so the panel is invalid until "35" is entered.
                editor.Find<TextBox>("txtMinimumAngle").Text = "steep";
                Assert.False(SettingsPanel(editor).IsValid);

                editor.Find<TextBox>("txtMinimumAngle").Text = "35";
                Assert.True(SettingsPanel(editor).IsValid);
                Assert.Equal(35, ((CutbackTestData)SettingsPanel(editor).Data).MinimumAngle);
            }
        }

        /// <summary>A saved test whose table or feature class has left the geodatabase still opens.</summary>
        [Theory]
        [InlineData(TestDataType.ColumnLength)]
        [InlineData(TestDataType.CustomQuery)]
        [InlineData(TestDataType.Cutback)]
        [InlineData(TestDataType.Geometry)]
        public void ATestWhoseTableIsGoneStillOpens(TestDataType type)
        {
            // "Gone" is no table of Poles.sql. For ColumnLength the "40" in the where slot stands
            // for the length, as in the first test.
            var table = new TableTestData("Gone", new[] { "NOTE" }, "40", new string[0]);
            // Builds the saved-test class that matches each type: cutback, geometry, or a plain
            // where-clause test.
            TestData test = type == TestDataType.Cutback ? new CutbackTestData(table) { MinimumAngle = 35 }
                : type == TestDataType.Geometry ? new GeometryTestData(table) : (TestData)new WhereClauseData(table, type, false);

            using (var editor = Editor(type, test))
                Assert.True(editor.Visible);
        }

        /// <summary>
        /// Each list offers the classes whose geometry its test reads: lines for duplicate vertices,
        /// points for the junctions of connectivity tests, both for the filters.
        /// </summary>
        [Theory]
        [InlineData(TestDataType.DuplicateVertex, "featureClassComboBox", new[] { "Lines" })]
        [InlineData(TestDataType.UNConnectivity, "junctionFeatureClassComboBox", new[] { "Poles" })]
        [InlineData(TestDataType.Intersect, "featureClassColumn", new[] { "Lines", "Poles" })]
        [InlineData(TestDataType.DisconnectedEdge, "featureClassColumn", new[] { "Lines", "Poles" })]
        public void FeatureClassListsOfferTheClassesTheirTestReads(TestDataType type, string list, string[] offered)
        {
            using (var editor = Editor(type))
            {
                // The list is either a combo box with that name or, failing that, a combo column
                // with that name in one of the panel's grids.
                var box = editor.Controls.Find(list, true).OfType<ComboBox>().SingleOrDefault();
                var items = box != null
                    ? box.Items.Cast<object>().Select(box.GetItemText)
                    : Descendants(SettingsPanel(editor)).OfType<DataGridView>()
                        .Select(grid => grid.Columns[list]).OfType<DataGridViewComboBoxColumn>().Single().Items.Cast<string>();

                Assert.Equal(offered, items);
            }
        }

        /// <summary>
        /// Rows typed into the empty grid are saved as typed: an entered table cell shows its own table, and the row for
        /// new records that Return moves to is not saved.
        /// </summary>
        [Fact]
        public void FilterRowsTypedIntoTheEmptyGridAreSavedAsTypedAndOpenAgain()
        {
            using (var editor = Editor(TestDataType.Intersect))
            {
                editor.Find<ComboBox>("featureClassComboBox").SelectText("Poles");
                var grid = editor.Find<DataGridView>("filterTestDataView");
                grid.TypeNewRow("Lines", "NAME = 'L1'");
                grid.TypeNewRow("Poles", "HEIGHT > 5");
                // Entering the first row's table cell again checks that it shows its own table,
                // "Lines".
                grid.CurrentCell = grid.Rows[0].Cells[0];
                grid.BeginEdit(true);
                Assert.Equal("Lines", grid.EditingControl.Text);
                grid.CurrentCell = grid.Rows[1].Cells[1];
                grid.BeginEdit(true);
                // The private key handler is invoked with Enter, as pressing Return would, moving
                // to the row for new records.
                typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(System.Windows.Forms.Keys.Enter) });
                // Focus leaves the grid before the click, as it would when a person clicks the
                // button.
                editor.Find<Button>("okButton").Focus();
                editor.Press("okButton");

                Assert.Equal(new[] { "Lines:NAME = 'L1'", "Poles:HEIGHT > 5" }, ((IntersectTestData)editor.Data).Filters.Select(f => f.Table + ":" + f.WhereClause));
                using (var reopened = Editor(TestDataType.Intersect, editor.Data))
                    Assert.Equal(3, reopened.Find<DataGridView>("filterTestDataView").Rows.Count);
            }
        }

        [Fact]
        public void AGeneratedUNConnectivityTestOpensWithItsFiltersAndSavesThemAgain()
        {
            // A saved test carrying one junction-edge filter, one edge pair and Id "3".
            var test = new UNConnectivityTestData(new TableTestData("Poles", new string[0], "", new string[0]),
                new[] { new TerminalConnectivityFilter("Lines", "assetgroup = 1 and assettype = 2", 0) },
                new[] { new ConnectivityFilterPair { Filter1TableName = "Lines", Filter2TableName = "Lines" } },
                new[] { "Lines" }, false) { Id = "3" };
            using (var editor = Editor(TestDataType.UNConnectivity, test))
            {
                // The typed row is added after the filter the test already had.
                editor.Find<DataGridView>("filterJunctionEdgeDataView").TypeNewRow("Lines", "NAME = 'L2'");
                editor.Press("okButton");

                var data = (UNConnectivityTestData)editor.Data;
                Assert.Equal(new[] { "Lines:assetgroup = 1 and assettype = 2", "Lines:NAME = 'L2'" },
                    data.JunctionEdgeFilters.Select(f => f.Table + ":" + f.WhereClause));
                // Saving keeps the test's Id and its edge pair.
                Assert.Equal(("3", "Lines"), (data.Id, data.EdgeEdgeFilters.Single().Filter2TableName));
            }
        }

        [Fact]
        public void EditingShowsTheTestAndKeepsItsId()
        {
            var test = new GeometryTestData(new TableTestData("Lines", new string[0], "NAME = 'L1'", new[] { "NAME" })) { Id = "7" };
            using (var editor = Editor(TestDataType.Geometry, test))
            {
                Assert.Equal("Lines", editor.Find<ComboBox>("featureClassComboBox").Text);
                Assert.Equal("NAME = 'L1'", editor.Find<TextBox>("featureWhereClauseTextBox").Text);

                // Data is read straight from the panel, without pressing OK, after the where
                // clause has changed.
                editor.Find<TextBox>("featureWhereClauseTextBox").Text = "NAME = 'L2'";
                var data = SettingsPanel(editor).Data;
                Assert.Equal(("7", "NAME = 'L2'", "NAME"), (data.Id, data.TableOne.WhereClause, data.TableOne.ReferenceColumns.Single()));
            }
        }

        [Fact]
        public void OkKeepsTheEditorOpenWhileTheSettingsAreIncomplete()
        {
            using (var editor = Editor(TestDataType.ColumnLength))
            {
                // Nothing has been chosen, so OK must refuse, keep the editor open and leave Data
                // null.
                editor.Press("okButton");

                Assert.True(editor.Visible);
                Assert.Null(editor.Data);
                Assert.NotEqual("", editor.Find<Label>("errorLabel").Text);
            }
        }
    }
}
