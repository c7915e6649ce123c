/*
 * Drives the random sampler's dialogs on a test map through FormDriver, which hands each form to a
 * callback when it is shown, and checks the samples saved in the workspace. The first test creates
 * an absolute sample and a per-layer percentage sample through the dialogs, then two samples in a
 * row through the host. The other tests cover the offered identifier fields, name uniqueness,
 * splitting a sample into parts at a breakpoint, and where clauses. Callbacks are registered
 * before the command that shows their forms is clicked.
 */
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.GeoData.RandomSampler;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.Tests.Ui;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class CreateSampleTests
    {
        public CreateSampleTests()
        {
            // Runs before each test; each test then opens its own map.
            SamplerMap.License();
        }

        [Fact]
        public void CreateSampleDrawsAbsoluteAndPercentageSamplesOfLayersOrTheirSelectionAndTheChosenOneOpensInTheGrid()
        {
            var host = SamplerMap.Open().Started();

            FormDriver.WhenShown<CreateSampleView>(view =>
            {
                // Each layer is described by its name and its row count.
                Assert.Equal(new[] { "Parcels (20)", "Hydrants (12)", "Mains (6)", "Inspections (8)" }, Layers(view).Select(l => l.Description));
                Tick(view, "Parcels (20)");
                view.Find<ComboBox>("sampleTypeComboBox").SelectedItem = SampleType.AbsoluteValue;
                view.Find<NumericUpDown>("sampleValueNumericUpDown").Value = 5;
                view.Find<ComboBox>("identifierComboBox").SelectedItem = "PARCEL_ID";
                view.Find<ComboBox>("reviewerComboBox").SelectedItem = "QA Reviewer";
                FormDriver.WhenShown<ChooseSampleNameView>(name =>
                {
                    // The first OK press comes with an empty name; the MessageBoxes opened around
                    // the command below collect its message, "Sample name is required.".
                    name.Press("okButton");
                    name.Find<TextBox>("sampleNameTextBox").Text = "Parcel check";
                    name.Press("okButton");
                });
                // These callbacks run only when the forms appear, which happens once the command
                // is clicked.
                view.Press("createButton");
            });
            // Manage Samples appears after creation; opening the new sample there is what puts it
            // in the grid checked below.
            FormDriver.WhenShown<ManageSamplesView>(manage => Open(manage, "Parcel check"));
            using (var messageBoxes = new MessageBoxes())
            {
                host.Command("CreateSampleCommand").OnClick();
                Assert.Equal(new[] { "Sample name is required." }, messageBoxes.Texts);
            }

            var parcels = host.Samples().GetSampleByName("Parcel check");
            Assert.Equal((SampleMethods.Absolute, 5, "PARCEL_ID", "QA Reviewer"),
                (parcels.Details.SampleMethod, parcels.Details.SampleSize, parcels.Details.CustomColumnName, parcels.Details.Reviewer));
            // Five distinct object ids, all within the 20 parcels.
            Assert.Equal(5, parcels.Rows.Select(r => r.ObjectId).Distinct().Count(oid => oid >= 1 && oid <= 20));
            var row = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).Search(null, false).NextRow();
            // The samples table row records the version that last edited it.
            Assert.Equal("1.1.0.0", row.get_Value(row.Fields.FindField("LastEditVersion")));
            var grid = host.ShownGrid();
            Assert.Equal("Parcel check", grid.Find<Label>("sampleNameLabel").Text);
            Assert.Equal(5, grid.Find<DataGridView>("sampleGridView").Rows.Count);

            host.Select(host.Layer("Hydrants"), "OBJECTID <= 8");
            FormDriver.WhenShown<CreateSampleView>(view =>
            {
                Tick(view, "Hydrants (12)");
                // Per-layer naming appends the layer name, so the sample is stored as "Hydrant
                // check_Hydrants".
                view.Find<CheckBox>("perLayerCheckBox").Checked = true;
                view.Find<RadioButton>("selectedFeaturesRadioButton").Checked = true;
                view.Find<NumericUpDown>("sampleValueNumericUpDown").Value = 50;
                FormDriver.WhenShown<ChooseSampleNameView>(name =>
                {
                    name.Find<TextBox>("sampleNameTextBox").Text = "Hydrant check";
                    name.Press("okButton");
                });
                view.Press("createButton");
            });
            // Closing Manage Samples without opening the new sample leaves the grid on the first
            // sample, as checked below.
            FormDriver.WhenShown<ManageSamplesView>(manage => manage.Close());
            using (var messageBoxes = new MessageBoxes())
            {
                host.Command("CreateSampleCommand").OnClick();
                Assert.Empty(messageBoxes.Texts);
            }

            var hydrants = host.Samples().GetSampleByName("Hydrant check_Hydrants");
            // Fifty percent of the 8 selected hydrants gives a sample size of 4.
            Assert.Equal((SampleMethods.Percentage, SampleSelectionType.SelectedFeatures, 4),
                (hydrants.Details.SampleMethod, hydrants.Details.SampleSelectionType, hydrants.Details.SampleSize));
            Assert.All(hydrants.Rows, r => Assert.InRange(r.ObjectId, 1, 8));
            Assert.Equal("Parcel check", grid.Find<Label>("sampleNameLabel").Text);

            // Two samples drawn one right after the other are drawn apart.
            host.CreateSamples(SamplerMap.Details("Parcels A", SampleMethods.Absolute, 5, "PARCEL_ID"), "Parcels");
            host.CreateSamples(SamplerMap.Details("Parcels B", SampleMethods.Absolute, 5, "PARCEL_ID"), "Parcels");
            Assert.NotEqual(host.Samples().GetSampleByName("Parcels A").Rows.Select(r => r.ObjectId).OrderBy(oid => oid),
                host.Samples().GetSampleByName("Parcels B").Rows.Select(r => r.ObjectId).OrderBy(oid => oid));
        }

        [Fact]
        public void TheIdentifierFieldsAreThoseTheTickedLayersShareAndANameInUseIsRefusedAlsoAsAPerLayerName()
        {
            var host = SamplerMap.Open().Started();
            // This existing name is what "Check" becomes per layer for Hydrants.
            host.CreateSamples(SamplerMap.Details("Check_Hydrants", SampleMethods.Absolute, 2, "ASSET_ID"), "Hydrants");

            using (var view = new CreateSampleView(host.Application))
            {
                view.Show();
                var identifiers = view.Find<ComboBox>("identifierComboBox");
                Tick(view, "Hydrants (12)");
                Tick(view, "Mains (6)");
                // With both layers ticked, only the fields both share are offered after the empty
                // choice; unticking Mains brings back PRESSURE from Hydrants.
                Assert.Equal(new[] { "", "OBJECTID", "ASSET_ID" }, identifiers.Items.Cast<string>());
                Tick(view, "Mains (6)", false);
                Assert.Equal(new[] { "", "OBJECTID", "ASSET_ID", "PRESSURE" }, identifiers.Items.Cast<string>());
            }

            using (var messageBoxes = new MessageBoxes())
            {
                // "Check" for Hydrants clashes with Check_Hydrants, so nothing is chosen and the
                // one message appears, while plain "Check" is still free.
                Assert.Equal("", ChooseName(host, "Check", "Hydrants"));
                Assert.Equal("Check", ChooseName(host, "Check"));
                Assert.Equal(new[] { "Sample name is is not unique. Please enter a new one." }, messageBoxes.Texts);
            }
        }

        /// <summary>Enters the name in the name dialog and presses OK (then closes it); what the dialog chose.</summary>
        private static string ChooseName(ArcMap.ArcMapHost host, string name, params string[] layerNames)
        {
            using (var view = new ChooseSampleNameView(host.Application, layerNames))
            {
                // The callback is registered before ShowDialog and closes the dialog after OK, so
                // ShowDialog returns.
                FormDriver.WhenShown<ChooseSampleNameView>(shown =>
                {
                    shown.Find<TextBox>("sampleNameTextBox").Text = name;
                    shown.Press("okButton");
                    shown.Close();
                });
                view.ShowDialog();
                return view.SelectedSampleName;
            }
        }

        private static UiItem<IEsriDatasetDetails>[] Layers(CreateSampleView view) =>
            view.Find<CheckedListBox>("layersListBox").Items.Cast<UiItem<IEsriDatasetDetails>>().ToArray();

        /// <summary>
        /// The item is found by its description; a description not in the list gives index -1,
        /// which SetItemChecked rejects.
        /// </summary>
        private static void Tick(CreateSampleView view, string layer, bool ticked = true) =>
            view.Find<CheckedListBox>("layersListBox").SetItemChecked(Array.FindIndex(Layers(view), l => l.Description == layer), ticked);

        /// <summary>Selects the sample's row in Manage Samples and opens it.</summary>
        internal static void Open(ManageSamplesView manage, string sampleName)
        {
            ManageSamplesTests.Select(manage.Find<DataGridView>("samplesDataGridView"), sampleName);
            manage.Press("openButton");
        }

        [Fact]
        public void APercentageSampleOfTheSelectedFeaturesIsSplitIntoPartsAtTheBreakpoint()
        {
            var host = SamplerMap.Open();
            host.Select(host.Layer("Hydrants"), "OBJECTID <= 8");

            // Fifty percent of 8 selected features gives 4 rows; a breakpoint of 3 splits them
            // into part _1 with 3 rows and part _2 with 1.
            var details = SamplerMap.Details("Hydrant check", SampleMethods.Percentage, 50, "ASSET_ID", breakpoint: 3);
            details.SampleSelectionType = SampleSelectionType.SelectedFeatures;

            host.CreateSamples(details, "Hydrants");

            var part1 = host.Samples().GetSampleByName("Hydrant check_1");
            var part2 = host.Samples().GetSampleByName("Hydrant check_2");
            Assert.Equal(3, part1.Details.SampleSize);
            Assert.Equal(1, part2.Details.SampleSize);
            var rows = part1.Rows.Concat(part2.Rows).ToList();
            // The parts joined in order are already sorted by object id, so the rows are split in
            // ascending id order.
            Assert.Equal(rows.Select(r => r.ObjectId).OrderBy(oid => oid), rows.Select(r => r.ObjectId));
            Assert.All(rows, r => Assert.InRange(r.ObjectId, 1, 8));
            // The custom column holds each row's ASSET_ID, "H-" followed by the object id in two
            // digits.
            Assert.All(rows, r => Assert.Equal($"H-{r.ObjectId:00}", r.CustomColumnValue));
        }

        [Fact]
        public void TheWhereClauseNarrowsTheLayerAndAnEmptyOrInvalidOneIsReported()
        {
            var host = SamplerMap.Open();
            var rural = SamplerMap.Details("Rural", SampleMethods.Absolute, 50, "PARCEL_ID");
            rural.WhereClause = "ZONE = 'Rural'";
            var none = SamplerMap.Details("None", SampleMethods.Absolute, 5, "PARCEL_ID");
            none.WhereClause = "ZONE = 'Industrial'";
            var invalid = SamplerMap.Details("Invalid", SampleMethods.Absolute, 5, "PARCEL_ID");
            invalid.WhereClause = "ZONE = ";

            host.CreateSamples(rural, "Parcels");
            var error = Assert.Throws<InvalidOperationException>(() => host.CreateSamples(none, "Parcels"));
            var sqlError = Assert.Throws<InvalidOperationException>(() => host.CreateSamples(invalid, "Parcels"));

            // A size of 50 exceeds the rows matching the clause, so all six Rural parcels, ids 11
            // to 16, are taken.
            Assert.Equal(new[] { 11, 12, 13, 14, 15, 16 }, host.Samples().GetSampleByName("Rural").Rows.Select(r => r.ObjectId));
            Assert.Equal("No sample data returned for the following samples: None", error.Message);
            Assert.StartsWith("Invalid SQL in where clause.", sqlError.Message);
            // A sample that fails is not saved, so its name stays free.
            Assert.True(host.Samples().IsSampleNameUnique("None"));
        }
    }
}
