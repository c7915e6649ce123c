/*
 * Drives Manage Samples both through its form and through ManageSamplesViewModel directly. The
 * form test edits a reviewer, unlocks, runs the basic, advanced and management-view exports and
 * deletes a sample, then checks the geodatabase and the exported files. The view model test checks
 * that a lock held by another user keeps that sample from reviewer updates, unlocking and
 * deletion, while the caller's own sample goes through. The helpers read and set row selection by
 * sample name, using each row's bound SampleDetailsViewObject.
 */
using System.Windows.Forms;
using SelviTix.GeoData;
using SelviTix.GeoData.RandomSampler;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.Tests.Ui;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class ManageSamplesTests
    {
        [Fact]
        public void ManageSamplesListsTheSamplesSetsAReviewerUnlocksExportsAndDeletes()
        {
            var host = SamplerMap.Open().Started();
            host.CreateSamples(SamplerMap.Details("Parcel check", SampleMethods.Absolute, 3, "PARCEL_ID"), "Parcels");
            host.CreateSamples(SamplerMap.Details("Zone check", SampleMethods.Absolute, 2, "ZONE"), "Parcels");
            // Parcel check is locked so the unlock button has a lock to clear; the test later
            // expects it unlocked.
            host.Samples().TryLock(host.Samples().GetSampleByName("Parcel check").Details);
            string folder = Path.GetDirectoryName(host.GdbPath);
            string[] listed = null, fields = null;
            int basicExports = 0;

            FormDriver.WhenShown<ManageSamplesView>(manage =>
            {
                var samples = manage.Find<DataGridView>("samplesDataGridView");
                listed = Names(samples);
                Select(samples, "Parcel check");
                // Unlock asks for confirmation, which is the first message box text expected
                // below.
                manage.Press("unlockButton");
                // The reviewer is changed through the cell's combo box editor and committed with
                // EndEdit before Apply stores it.
                samples.CurrentCell = samples.Rows[0].Cells["ReviewerColumn"];
                samples.BeginEdit(false);
                ((ComboBox)samples.EditingControl).SelectedItem = "GIS Analyst";
                samples.EndEdit();
                manage.Press("applyButton");

                // Each export is chosen from the list; a new row selection starts none.
                var export = manage.Find<ComboBox>("exportComboBox");
                // Each save dialog shown while this is in use is answered with its suggested file
                // name, placed in the geodatabase folder.
                using (var saveDialogs = new SaveDialogs(folder))
                {
                    Select(samples, "Parcel check");
                    export.SelectedItem = Settings.Default.ExportBasic;
                    Select(samples, "Parcel check", "Zone check");
                    // Read here, after the two-row selection, to show that only the basic export
                    // for Parcel check asked for a file.
                    basicExports = saveDialogs.Answered;
                    // The advanced export first asks for extra fields and OWNER is checked. Its
                    // aggregate file is expected to have a header ending in OWNER plus 3 + 2
                    // sample rows, 6 lines in all.
                    FormDriver.WhenShown<SelectFieldsView>(selectFields =>
                    {
                        var list = selectFields.Find<CheckedListBox>("fieldsListBox");
                        fields = list.Items.Cast<string>().ToArray();
                        list.SetItemChecked(list.Items.IndexOf("OWNER"), true);
                        selectFields.Press("okButton");
                    });
                    export.SelectedItem = Settings.Default.ExportAdvanced;
                    // The management view export writes a header plus one line per selected
                    // sample, 3 lines.
                    export.SelectedItem = Settings.Default.ExportManagementView;
                }

                Select(samples, "Zone check");
                // Delete asks for confirmation, which is the second text expected below, and
                // removes Zone check from the grid.
                manage.Press("deleteButton");
                Assert.Equal(new[] { "Parcel check" }, Names(samples));
                manage.Close();
            });
            // The form handler above runs inside this click; message boxes raised there are
            // answered with OK and their texts recorded.
            using (var messageBoxes = new MessageBoxes())
            {
                host.Command("ManageSamplesCommand").OnClick();
                Assert.Equal(
                    new[] { "Confirm that you wish to unlock the sample(s) in the database.", "Confirm that you wish to delete the sample(s) from the database." },
                    messageBoxes.Texts);
            }

            Assert.Equal(new[] { "Parcel check", "Zone check" }, listed);
            var parcelCheck = host.Samples().GetSampleByName("Parcel check").Details;
            Assert.Equal(("GIS Analyst", false), (parcelCheck.Reviewer, parcelCheck.IsLocked));
            // The name being unique again shows that Zone check was removed from the table.
            Assert.True(host.Samples().IsSampleNameUnique("Zone check"));
            Assert.Equal(1, basicExports);
            Assert.Equal(4, File.ReadAllLines(Path.Combine(folder, "Parcel check.csv")).Length);
            Assert.True(File.Exists(Path.Combine(folder, "Parcel check_ErrorDetails.csv")));
            Assert.Contains("OWNER", fields);
            var aggregate = File.ReadAllLines(Path.Combine(folder, "Random Sampler Aggregate Export.csv"));
            Assert.EndsWith(",Object ID,OWNER", aggregate[0]);
            Assert.Equal(6, aggregate.Length);
            Assert.Equal(3, File.ReadAllLines(Path.Combine(folder, "ManagementViewExport.csv")).Length);
        }

        [Fact]
        public void AReviewerCellEnteredAgainShowsItsOwnReviewerAndKeepsIt()
        {
            var host = SamplerMap.Open().Started();
            host.CreateSamples(SamplerMap.Details("A", SampleMethods.Absolute, 2, "PARCEL_ID"), "Parcels");
            host.CreateSamples(SamplerMap.Details("B", SampleMethods.Absolute, 2, "ZONE"), "Parcels");
            object shown = null;
            string[] reviewers = null;

            FormDriver.WhenShown<ManageSamplesView>(manage =>
            {
                var samples = manage.Find<DataGridView>("samplesDataGridView");
                // Entering the cell is expected to open its combo box editor, since EditingControl
                // is used without BeginEdit.
                samples.CurrentCell = samples.Rows[0].Cells["ReviewerColumn"];
                ((ComboBox)samples.EditingControl).SelectedItem = "QA Reviewer";
                samples.CurrentCell = samples.Rows[1].Cells["ReviewerColumn"];
                ((ComboBox)samples.EditingControl).SelectedItem = "GIS Analyst";
                // Back on row 0, the editor should show row 0's reviewer, not the one last picked
                // on row 1.
                samples.CurrentCell = samples.Rows[0].Cells["ReviewerColumn"];
                shown = ((ComboBox)samples.EditingControl).SelectedItem;
                // Moving to the name column ends the edit, so the bound objects hold the committed
                // reviewers.
                samples.CurrentCell = samples.Rows[0].Cells["sampleNameDataGridViewTextBoxColumn"];
                reviewers = samples.Rows.Cast<DataGridViewRow>().Select(r => ((SampleDetailsViewObject)r.DataBoundItem).Reviewer).ToArray();
                manage.Close();
            });
            host.Command("ManageSamplesCommand").OnClick();

            Assert.Equal("QA Reviewer", shown);
            Assert.Equal(new[] { "QA Reviewer", "GIS Analyst" }, reviewers);
        }

        private static string[] Names(DataGridView samples) =>
            samples.Rows.Cast<DataGridViewRow>().Select(r => ((SampleDetailsViewObject)r.DataBoundItem).SampleName).ToArray();

        /// <summary>Selects the rows of the named samples, as a click (with Ctrl for more) does.</summary>
        internal static void Select(DataGridView samples, params string[] sampleNames)
        {
            // Clearing first drops any earlier selection; each row is then selected exactly when
            // its name is in the list.
            samples.ClearSelection();
            foreach (DataGridViewRow row in samples.Rows)
                row.Selected = sampleNames.Contains(((SampleDetailsViewObject)row.DataBoundItem).SampleName);
        }

        [Fact]
        public void ManageSamplesLoadsTheSamplesSavesAReviewerUnlocksAndDeletesButLeavesAnotherUsersLock()
        {
            // This test uses the view model without starting the host, so the licence is set
            // directly.
            SamplerMap.License();
            var host = SamplerMap.Open();
            host.CreateSamples(SamplerMap.Details("Mine", SampleMethods.Absolute, 2, "PARCEL_ID"), "Parcels");
            host.CreateSamples(SamplerMap.Details("Theirs", SampleMethods.Absolute, 2, "ASSET_ID"), "Mains");
            var viewModel = new ManageSamplesViewModel(host.Application);
            var errors = new List<string>();
            viewModel.ErrorOccured += (s, e) => errors.Add(e.Data.UiMessage);
            SortableBindingList<SampleDetailsViewObject> loaded = null;
            // loaded is replaced on each load that raises this event, and Loaded searches
            // whichever list it currently holds.
            viewModel.LoadSampleNamesDone += (s, e) => loaded = e.Data;
            SampleDetailsViewObject Loaded(string name) => loaded.Single(o => o.SampleName == name);

            viewModel.Load();
            Assert.Equal(new[] { "Mine", "Theirs" }, loaded.Select(o => o.SampleName));
            var mine = Loaded("Mine").SampleDetails;
            var theirs = Loaded("Theirs").SampleDetails;
            LockAsAnotherUser(host, theirs.SampleId);
            mine.Reviewer = "QA Reviewer";
            theirs.Reviewer = "GIS Analyst";

            // Mine is saved with its reviewer and left unlocked. Theirs, locked by someone.else,
            // keeps an empty reviewer and raises no error, as the final assertion shows.
            viewModel.UpdateSamples(new[] { mine, theirs });
            Assert.Equal("QA Reviewer", Loaded("Mine").Reviewer);
            Assert.False(Loaded("Mine").IsLocked);
            Assert.Equal("", Loaded("Theirs").Reviewer);
            Assert.Equal("someone.else", Loaded("Theirs").LastEditUserId);

            // TryLock succeeds on Mine because no one holds its lock, and the reload then shows it
            // as locked.
            Assert.True(host.Samples().TryLock(Loaded("Mine").SampleDetails));
            viewModel.Load();
            Assert.True(Loaded("Mine").IsLocked);
            viewModel.UnlockSample(Loaded("Mine").SampleDetails.SampleId);
            // Unlocking a sample locked by another user leaves it locked.
            viewModel.UnlockSample(Loaded("Theirs").SampleDetails.SampleId);
            viewModel.Load();
            Assert.False(Loaded("Mine").IsLocked);
            Assert.True(Loaded("Theirs").IsLocked);

            // Both samples are passed for deletion; only Theirs, still locked by someone.else,
            // remains.
            viewModel.DeleteSamples(loaded.Select(o => o.SampleDetails).ToList());
            Assert.Equal(new[] { "Theirs" }, loaded.Select(o => o.SampleName));
            Assert.Empty(errors);
        }

        private static void LockAsAnotherUser(ArcMap.ArcMapHost host, int sampleId)
        {
            // The sample ID serves as the row's object ID in the samples table. Locked and UserID
            // are written directly, and Store commits them.
            var row = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).GetRow(sampleId);
            row.set_Value(row.Fields.FindField("Locked"), 1);
            row.set_Value(row.Fields.FindField("UserID"), "someone.else");
            row.Store();
        }
    }
}
