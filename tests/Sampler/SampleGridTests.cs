/*
 * Drives the sample grid window opened from Manage Samples, and RandomSampleGridViewModel
 * directly. The tests mark rows visited, add and edit errors, save and reopen the sample, follow
 * and set the map selection, and filter rows. They also check the save prompt on close, the
 * refusal to save when another user holds the lock, and the Generic type shown for an unknown
 * error type. Helpers open a sample in the grid, simulate a check box click and the Add Error menu
 * item, and read a layer's selected object IDs.
 */
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using SelviTix.GeoData.RandomSampler;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.Tests.Ui;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class SampleGridTests
    {
        [Fact]
        public void InTheGridRowsAreMarkedVisitedAndGivenErrorsAndAfterSavingTheyAreThereWhenTheSampleIsOpenedAgain()
        {
            var host = SamplerMap.Open().Started();
            host.CreateSamples(SamplerMap.Details("Hydrant review", SampleMethods.Absolute, 3, "ASSET_ID"), "Hydrants");
            var grid = OpenInGrid(host, "Hydrant review");
            var rows = grid.Find<DataGridView>("sampleGridView");
            // Opening a sample in the grid locks it; the second test expects the lock to be gone
            // after saving on close.
            Assert.True(host.Samples().GetSampleByName("Hydrant review").Details.IsLocked);

            // Row 0 is marked visited by a click, and row 1 gets the error added below.
            Click(rows, 0, "visitedColumn", true);
            rows.CurrentCell = rows.Rows[1].Cells["commentsColumn"];
            grid.Press("showErrorsButton");
            var errors = grid.Find<DataGridView>("errorsGridView");
            AddError(errors);
            errors.Rows[0].Cells["CommentColumn"].Value = "No cap on the outlet";
            // Visited 2 counts row 0 through the click and row 1 through its error; errors 1
            // counts the error just added.
            Assert.Equal(("2", "1"), (grid.Find<Label>("visitedLabel").Text, grid.Find<Label>("errorsLabel").Text));
            using (var messageBoxes = new MessageBoxes())
            {
                // Saving first means closing finds nothing unsaved and shows no message box.
                grid.Press("saveButton");
                grid.OnDestroy();
                Assert.Empty(messageBoxes.Texts);
            }

            // Same geodatabase with a new host, so the values below are read back from storage
            // rather than from the first grid.
            var reopenedHost = SamplerMap.Open(gdbPath: host.GdbPath).Started();
            var reopened = OpenInGrid(reopenedHost, "Hydrant review");
            rows = reopened.Find<DataGridView>("sampleGridView");
            Assert.Equal(new object[] { true, true, false }, rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["visitedColumn"].Value));
            Assert.Equal(new object[] { 0, 1, 0 }, rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ErrorsCountColumn"].Value));
            // The visited row is stamped with the current user name.
            Assert.Equal(Environment.UserName, rows.Rows[0].Cells["userIdColumn"].Value);
            rows.CurrentCell = rows.Rows[1].Cells["commentsColumn"];
            reopened.Press("showErrorsButton");
            errors = reopened.Find<DataGridView>("errorsGridView");
            // A newly added error is expected to default to the Attribute type.
            Assert.Equal(("Attribute", "No cap on the outlet"), ((string)errors.Rows[0].Cells["ErrorTypeColumn"].Value, (string)errors.Rows[0].Cells["CommentColumn"].Value));

            // Opened again while the filter (Further Action) hides every row.
            reopened.Find<ComboBox>("filterComboBox").SelectedIndex = 5;
            using (var messageBoxes = new MessageBoxes())
            {
                // No message box may appear while the sample loads into a view whose filter hides
                // every row.
                OpenInGrid(reopenedHost, "Hydrant review");
                Assert.Empty(messageBoxes.Texts);
            }
        }

        [Fact]
        public void TheGridFollowsAndSetsTheMapSelectionFiltersItsRowsAndAsksToSaveChangesWhenClosed()
        {
            var host = SamplerMap.Open().Started();
            host.CreateSamples(SamplerMap.Details("Hydrant review", SampleMethods.Absolute, 4, "ASSET_ID"), "Hydrants");
            var grid = OpenInGrid(host, "Hydrant review");
            var rows = grid.Find<DataGridView>("sampleGridView");
            // The object IDs are read in grid order first so that map selections can be compared
            // with them.
            int[] oids = rows.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["objectIdColumn"].Value).ToArray();
            var hydrants = host.Layer("Hydrants");

            // Moving the current row selects that row's feature alone on the Hydrants layer.
            rows.CurrentCell = rows.Rows[2].Cells["commentsColumn"];
            Assert.Equal(new[] { oids[2] }, Selected(hydrants));
            // Select Feature is expected to select all four sample features; OrderBy makes the
            // comparison ignore order.
            grid.Press("selectFeatureButton");
            Assert.Equal(oids, Selected(hydrants).OrderBy(oid => oid));
            host.Select(hydrants, "OBJECTID = " + oids[3]);
            // Sync moves the current row to the feature selected on the map, oids[3] at index 3.
            grid.Press("syncButton");
            Assert.Equal(3, rows.CurrentCell.RowIndex);

            Click(rows, 1, "visitedColumn", true);
            var filter = grid.Find<ComboBox>("filterComboBox");
            // Filter index 2 leaves only row 1, the visited one; index 1 leaves the other three
            // rows.
            filter.SelectedIndex = 2;
            Assert.Equal(new[] { oids[1] }, rows.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["objectIdColumn"].Value));
            filter.SelectedIndex = 1;
            Assert.Equal(3, rows.Rows.Count);

            // The save prompt on close is answered Yes, so the visit is stored and the lock is
            // released.
            using (var messageBoxes = new MessageBoxes(DialogResult.Yes))
            {
                grid.OnDestroy();
                Assert.Equal(new[] { "Changes have been made to the sample. Do want to save the changes?" }, messageBoxes.Texts);
            }
            var saved = host.Samples().GetSampleByName("Hydrant review");
            Assert.Equal((1, false), (saved.Details.VisitedCount, saved.Details.IsLocked));
        }

        [Fact]
        public void AfterAnErrorWasEditedAnotherSampleOpensWithItsErrorsAndAnErrorOnItsFirstRowIsShownAndCounted()
        {
            var host = SamplerMap.Open().Started();
            host.CreateSamples(SamplerMap.Details("Hydrant review", SampleMethods.Absolute, 3, "ASSET_ID"), "Hydrants");
            host.CreateSamples(SamplerMap.Details("Main review", SampleMethods.Absolute, 3, "ASSET_ID"), "Mains");
            var grid = OpenInGrid(host, "Hydrant review");
            var rows = grid.Find<DataGridView>("sampleGridView");
            grid.Press("showErrorsButton");
            var errors = grid.Find<DataGridView>("errorsGridView");
            AddError(errors);
            // The comment is typed into the editor and committed by leaving the errors grid and
            // moving between rows, before Save.
            errors.CurrentCell = errors.Rows[0].Cells["CommentColumn"];
            errors.EditingControl.Text = "No cap on the outlet";
            rows.Focus();
            rows.CurrentCell = rows.Rows[1].Cells["commentsColumn"];
            rows.CurrentCell = rows.Rows[0].Cells["commentsColumn"];
            grid.Press("saveButton");

            using (var messageBoxes = new MessageBoxes())
            {
                // The grid window is already shown: the sample's first row is selected as it loads.
                OpenInGrid(host, "Main review");
                // The errors grid now belongs to Main review and starts empty, so one added error
                // gives one row and a count of 1 on its first row.
                grid.Press("showErrorsButton");
                AddError(errors);
                Assert.Empty(messageBoxes.Texts);
            }

            Assert.Equal((1, "1"), (errors.Rows.Count, grid.Find<Label>("errorsLabel").Text));
            Assert.Equal(1, rows.Rows[0].Cells["ErrorsCountColumn"].Value);
        }

        [Fact]
        public void AnErrorsTypeCellOffersItsOwnTypeAndKeepsItWhenLeft()
        {
            var host = SamplerMap.Open().Started();
            host.CreateSamples(SamplerMap.Details("Hydrant review", SampleMethods.Absolute, 3, "ASSET_ID"), "Hydrants");
            var grid = OpenInGrid(host, "Hydrant review");
            grid.Press("showErrorsButton");
            var errors = grid.Find<DataGridView>("errorsGridView");
            // Two errors are added, both expected to have the Attribute type until row 0 is
            // changed to Geometry.
            AddError(errors);
            AddError(errors);
            errors.CurrentCell = errors.Rows[0].Cells["ErrorTypeColumn"];
            ((ComboBox)errors.EditingControl).SelectedItem = "Geometry";

            // Entering row 1's type cell must show row 1's own type, not the Geometry just picked
            // on row 0.
            errors.CurrentCell = errors.Rows[1].Cells["ErrorTypeColumn"];
            Assert.Equal("Attribute", ((ComboBox)errors.EditingControl).SelectedItem);
            // Leaving the cell changes nothing: both rows keep their types.
            errors.CurrentCell = errors.Rows[1].Cells["CommentColumn"];
            Assert.Equal(new object[] { "Geometry", "Attribute" }, errors.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ErrorTypeColumn"].Value));
        }

        /// <summary>
        /// Adds an error for the current sample row through the Add Error item of the errors grid's
        /// context menu.
        /// </summary>
        private static void AddError(DataGridView errors) =>
            errors.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Add Error").PerformClick();

        private static int[] Selected(ESRI.ArcGIS.Carto.IFeatureLayer layer)
        {
            var ids = ((ESRI.ArcGIS.Carto.IFeatureSelection)layer).SelectionSet.IDs;
            var selected = new List<int>();
            // IEnumIDs.Next returns -1 once the IDs run out, which ends the loop.
            for (int oid = ids.Next(); oid != -1; oid = ids.Next())
                selected.Add(oid);
            return selected.ToArray();
        }

        /// <summary>Opens the sample from Manage Samples; the grid window comes up docked with it.</summary>
        private static RandomSampleGridForm OpenInGrid(ArcMap.ArcMapHost host, string sampleName)
        {
            // The Manage Samples handler must be registered before the command click opens that
            // form.
            FormDriver.WhenShown<ManageSamplesView>(manage => CreateSampleTests.Open(manage, sampleName));
            host.Command("ManageSamplesCommand").OnClick();
            // Returns null when no grid window is visible.
            return host.ShownGrid();
        }

        /// <summary>A click on a check box cell: the cell, in edit, takes the new value and the grid reports the click.</summary>
        private static void Click(DataGridView rows, int row, string column, bool value)
        {
            var cell = rows.Rows[row].Cells[column];
            // The cell is made current and put into edit mode, so the value goes through the
            // editing cell as a user's click would.
            rows.CurrentCell = cell;
            rows.BeginEdit(false);
            ((IDataGridViewEditingCell)cell).EditingCellFormattedValue = value;
            // OnCellContentClick is protected, so it is reached by reflection to run the same
            // CellContentClick handling a real click triggers.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(rows, new object[] { new DataGridViewCellEventArgs(cell.ColumnIndex, row) });
        }

        [Fact]
        public void TheGridCannotSaveASampleThatAnotherUserHasLockedAndShowsUnknownErrorTypesAsGeneric()
        {
            SamplerMap.License();
            var host = SamplerMap.Open();
            host.CreateSamples(SamplerMap.Details("Locked review", SampleMethods.Absolute, 2, "ASSET_ID"), "Hydrants");
            var samples = host.Samples();
            var sample = samples.GetSampleByName("Locked review");
            // TryLock takes the lock as the current user. UserID is overwritten below, so the lock
            // then appears to be held by someone.else.
            samples.TryLock(sample.Details);
            // The stored error type is not one the grid offers, and it is expected back as
            // Generic.
            new SampleErrorsRepository(new RandomSamplerWorkspaceFactory().Create(host.Application)).Save(new SampleErrors
            {
                SampleId = sample.Details.SampleId,
                Errors = new[] { new SampleErrors.Error { SampleRowGuid = sample.Rows[0].Guid, ErrorType = "Retired Type" } }
            });
            var row = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).GetRow(sample.Details.SampleId);
            row.set_Value(row.Fields.FindField("UserID"), "someone.else");
            row.Store();
            var viewModel = new RandomSampleGridViewModel(host.Application);
            var messages = new List<string>();
            viewModel.ErrorOccured += (s, e) => messages.Add(e.Data.UiMessage);
            Sample loaded = null;
            DataTable errors = null;
            viewModel.LoadSampleDone += (s, e) => loaded = e.Data;
            viewModel.LoadErrorsDone += (s, e) => errors = e.Data;

            viewModel.LoadSample(sample.Details.SampleId);
            // Saving the loaded rows unchanged is refused with the lock message, and
            // LoadSampleDone already reports someone.else as the last editor.
            viewModel.SaveSample(loaded.SampleRowsAsTable);

            Assert.Equal("someone.else", loaded.Details.LastEditUserId);
            Assert.Equal("Generic", Assert.Single(errors.Rows.Cast<DataRow>())["ErrorType"]);
            Assert.Equal(new[] { "User someone.else has a lock on the sample. Unable to save sample." }, messages);
        }
    }
}
