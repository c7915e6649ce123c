/*
 * Runs a two-step wizard that turns a chosen test type and its options into a generated suite and
 * adds it to the suites held by the SuitesController. Step 1 lists the types; step 2 swaps in one
 * shared options panel whose controls are shown or hidden per type. Next and Back go through
 * GenerateWizardController, which calls back StepSelected, InitialStepSelected and
 * FinalStepSelected on this view. Finish builds generator data from the options or from a
 * follow-up dialog, generates the suite, resolves a name clash with an existing suite and closes
 * with OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Controllers.Generators;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.GDBDefinition;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui
{
    /// <summary>
    /// Generates a suite from the connected geodatabase: step 1 picks the test type, step 2 its
    /// options. Utility network types then ask for the network, unique values for the columns.
    /// </summary>
    public partial class GenerateWizardForm : Form, IGenerateWizardView
    {
        /// <summary>
        /// The test types a suite can be generated for.
        /// </summary>
        private static readonly TestDataType[] GeneratedTypes =
        {
            TestDataType.CodedDomain, TestDataType.ColumnLength, TestDataType.CustomQuery, TestDataType.Cutback,
            TestDataType.DisconnectedEdge, TestDataType.Duplicate, TestDataType.DuplicateVertex, TestDataType.Geometry,
            TestDataType.MinimumLength, TestDataType.NonStandardValues, TestDataType.Null, TestDataType.Relationship,
            TestDataType.SingleValue, TestDataType.Subtype, TestDataType.SubtypeDependency, TestDataType.UNConnectivity,
            TestDataType.UniqueMultipleColumn, TestDataType.JunctionToEdge, TestDataType.EdgeToEdgeWithFilters
        };

        /// <summary>
        /// Owns the suite list that AddGeneratedSuite adds to, and produces the suite data.
        /// </summary>
        private readonly SuitesController suitesController;
        /// <summary>
        /// Holds the step state; the button handlers only forward to it.
        /// </summary>
        private readonly GenerateWizardController controller;

        public GenerateWizardForm(SuitesController suitesController)
        {
            InitializeComponent();
            this.suitesController = suitesController;
            controller = new GenerateWizardController(this, 1, 2);
            // Each item carries its TestDataType in LhValue, which SelectedType casts back.
            testTypeListBox.Items.AddRange(GeneratedTypes.Select(t => new LhListItem(t.ToUiString(), t)).ToArray());
            // Preselecting the first type means SelectedType, which casts SelectedItem without a
            // null check, has an item from the start.
            testTypeListBox.SelectedIndex = 0;
            // The combo boxes hold boxed enum values, so CreateGeneratorData can cast SelectedItem
            // straight back to the enum.
            relationshipValueComboBox.DataSource = Enum.GetValues(typeof(RelationshipGeneratorData.RelationshipValue));
            relationshipDirectionComboBox.DataSource = Enum.GetValues(typeof(RelationshipDirection));
            var columns = SessionManager.Instance.GeodatabaseManager.Db.AllColumns;
            // The column array is sorted in place, so both list boxes show the columns in the same
            // order.
            Array.Sort(columns);
            columnsListBox.PopulateDropDown(columns);
            locatorColumnsListBox.PopulateDropDown(columns);
            // Opens on step 1 with Back and Finish disabled.
            StepSelected(1);
            InitialStepSelected();
        }

        public TestDataType SelectedType => (TestDataType)((LhListItem)testTypeListBox.SelectedItem).LhValue;

        /// <summary>
        /// Both panels are docked to fill the same area, so visibility alone decides which step
        /// shows; step 2 rebuilds its controls on each entry, so they follow the type chosen in
        /// step 1.
        /// </summary>
        public void StepSelected(int step)
        {
            typePanel.Visible = step == 1;
            optionsPanel.Visible = step == 2;
            if (step == 2)
                ShowOptionsFor(SelectedType);
        }

        public void FinalStepSelected()
        {
            nextButton.Enabled = false;
            finishButton.Enabled = true;
            backButton.Enabled = true;
        }

        public void InitialStepSelected()
        {
            nextButton.Enabled = true;
            finishButton.Enabled = false;
            backButton.Enabled = false;
        }

        /// <summary>
        /// Only the value box, tolerance, null-check and relationship controls change here; the
        /// locator list and the allow-nulls box stay visible for every type.
        /// </summary>
        private void ShowOptionsFor(TestDataType type)
        {
            optionsTitleLabel.Text = type.ToUiString() + " options";
            columnsLabel.Visible = columnsListBox.Visible = type == TestDataType.ColumnLength
                || type == TestDataType.SingleValue || type == TestDataType.NonStandardValues
                || type == TestDataType.Null || type == TestDataType.Subtype;
            valueLabel.Text = ValueLabel(type);
            // The value box appears only for the seven types ValueLabel names, so an empty label
            // hides it.
            valueLabel.Visible = valueTextBox.Visible = valueLabel.Text.Length > 0;
            browseTsvButton.Visible = type == TestDataType.CustomQuery;
            // The value box keeps its text across types, so a default fills it only when it is
            // empty. For example, typing 5 for MinimumLength and then going back to pick Cutback
            // keeps 5 rather than 20.
            if (type == TestDataType.Cutback && valueTextBox.Text.Length == 0)
                valueTextBox.Text = "20";
            // Proposes the first geometric network dataset, or leaves the box empty when there is
            // none.
            if (IsGeometricNetworkType(type) && valueTextBox.Text.Length == 0)
                valueTextBox.Text = SessionManager.Instance.GeodatabaseManager.Db
                    .GetDatasetsOfType(GDBDefinitionManager.GeometricNetworkType).FirstOrDefault() ?? string.Empty;
            // The null checks, relationship combos and tolerance box sit at almost the same spot,
            // and the three conditions never hold for the same type, so at most one of them shows.
            nullChecksPanel.Visible = type == TestDataType.Null;
            relationshipPanel.Visible = type == TestDataType.Relationship;
            useToleranceCheckBox.Visible = type == TestDataType.UNConnectivity || type == TestDataType.DisconnectedEdge
                || IsGeometricNetworkType(type);
            // Clears any earlier error message on each entry to step 2.
            errorLabel.Text = string.Empty;
        }

        private static bool IsGeometricNetworkType(TestDataType type)
        {
            return type == TestDataType.JunctionToEdge || type == TestDataType.EdgeToEdgeWithFilters;
        }

        /// <summary>
        /// The returned label also drives visibility and the number error text, so "Minimum
        /// length:" yields "Minimum length must be a number."
        /// </summary>
        private static string ValueLabel(TestDataType type)
        {
            switch (type)
            {
                case TestDataType.ColumnLength: return "Column length:";
                case TestDataType.SingleValue: return "Value:";
                case TestDataType.MinimumLength: return "Minimum length:";
                case TestDataType.Cutback: return "Minimum angle:";
                case TestDataType.CustomQuery: return "TSV file:";
                case TestDataType.JunctionToEdge:
                case TestDataType.EdgeToEdgeWithFilters: return "Geometric network:";
                default: return string.Empty;
            }
        }

        private LhColumn[] SelectedColumns(ListBox box)
        {
            return box.SelectedItems.Cast<LhListItem>().Select(item => (LhColumn)item.LhValue).ToArray();
        }

        /// <summary>
        /// The generator's options from step 2; null with a message when a value does not parse.
        /// </summary>
        private GeneratorData CreateGeneratorData(TestDataType type)
        {
            var value = valueTextBox.Text.Trim();
            var columns = SelectedColumns(columnsListBox);
            GeneratorData data;
            switch (type)
            {
                case TestDataType.ColumnLength:
                    // The text is only checked as an integer and is stored as a string: "12"
                    // passes, while "12.5" and an empty box fail.
                    if (!int.TryParse(value, out _))
                        return Invalid("The column length must be a whole number.");
                    data = new ColumnLengthGeneratorData { ColumnLength = value, Columns = columns };
                    break;
                case TestDataType.SingleValue:
                    data = new SingleValueGeneratorData { SingleValue = value, Columns = columns };
                    break;
                case TestDataType.NonStandardValues:
                    data = new NonStandardValuesGeneratorData { ValuesList = UnicodeCharacter.NonStandardSymbols, Columns = columns };
                    break;
                case TestDataType.MinimumLength:
                case TestDataType.Cutback:
                    // Parses with the current culture; the same parsed number becomes the angle
                    // for Cutback or the length for MinimumLength.
                    if (!double.TryParse(value, out var number))
                        return Invalid(valueLabel.Text.TrimEnd(':') + " must be a number.");
                    data = type == TestDataType.Cutback
                        ? new CutbackGeneratorData { MinimumAngle = number }
                        : (GeneratorData)new MinimumLengthGeneratorData { MinimumLength = number };
                    break;
                case TestDataType.Null:
                    data = new NullGeneratorData(columns, checkNullCheckBox.Checked, checkBlankCheckBox.Checked, checkZeroCheckBox.Checked);
                    break;
                case TestDataType.Subtype:
                    data = new SubtypeGeneratorData(columns);
                    break;
                case TestDataType.Relationship:
                    data = new RelationshipGeneratorData((RelationshipGeneratorData.RelationshipValue)relationshipValueComboBox.SelectedItem,
                        (RelationshipDirection)relationshipDirectionComboBox.SelectedItem);
                    break;
                case TestDataType.CustomQuery:
                    if (value.Length == 0)
                        return Invalid("Please choose a TSV file.");
                    data = new TsvGeneratorData { TsvFilePath = value };
                    break;
                // The remaining types in GeneratedTypes (such as Duplicate or Geometry) get plain
                // GeneratorData, carrying only the settings applied below.
                default:
                    data = new GeneratorData();
                    break;
            }
            // These settings apply to every case above, so locator columns and allow-nulls are set
            // whatever the type.
            data.LocatorColumns = SelectedColumns(locatorColumnsListBox);
            data.AllowNulls = allowNullsCheckBox.Checked;
            return data;
        }

        /// <summary>
        /// Returns null and leaves the message shown; finishButton_Click then sees a non-empty
        /// error label and keeps it.
        /// </summary>
        private GeneratorData Invalid(string message)
        {
            errorLabel.Text = message;
            return null;
        }

        /// <summary>
        /// Generates the suite, asking for the utility network or the unique columns where the type
        /// needs them, and taking the geometric network from step 2; null when a choice was
        /// cancelled or a value is invalid.
        /// </summary>
        private SuiteRunData GenerateSuite(TestDataType type)
        {
            // The step 2 locator columns are used by the geometric and utility network branches;
            // the unique values branch takes its locators from its own dialog instead.
            var locators = SelectedColumns(locatorColumnsListBox);
            // Geometric network types are checked first and use the name typed in step 2, with no
            // further dialog.
            if (IsGeometricNetworkType(type))
            {
                var network = valueTextBox.Text.Trim();
                if (network.Length == 0)
                {
                    Invalid("Please enter a geometric network.");
                    return null;
                }
                return suitesController.GenerateSuiteData(network, type, locators, useToleranceCheckBox.Checked);
            }
            if (type == TestDataType.UNConnectivity || type == TestDataType.DisconnectedEdge)
            {
                using (var dialog = new SelectNetworkDialog(useToleranceCheckBox.Checked))
                {
                    // Cancelling the network choice returns null without a message, so Finish
                    // falls back to its generic text.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return null;
                    return suitesController.GenerateSuiteData(dialog.SelectedUtilityNetwork, dialog.SelectedDomainNetworkName,
                        type, locators, useToleranceCheckBox.Checked);
                }
            }
            if (type == TestDataType.UniqueMultipleColumn)
            {
                using (var dialog = new GenerateUniqueDialog())
                {
                    // The dialog's own OK button sets OK only when at least one unique column is
                    // selected; closing it any other way gives a non-OK result, read from Result
                    // below.
                    dialog.ShowDialog(this);
                    var result = dialog.Result;
                    if (result.DialogResult != DialogResult.OK)
                        return null;
                    return suitesController.GenerateSuiteData(type,
                        new UniqueValuesGeneratorData(result.SelectedColumns) { LocatorColumns = result.LocatorColumns });
                }
            }
            // The remaining types take their options from step 2; a null here means an option
            // failed to parse and a message is already shown.
            var data = CreateGeneratorData(type);
            return data == null ? null : suitesController.GenerateSuiteData(type, data);
        }

        /// <summary>
        /// Adds the suite; when a suite of that name exists, the user replaces it or adds the tests
        /// to it.
        /// </summary>
        private void AddGeneratedSuite(SuiteRunData suite)
        {
            // Suites are matched by Id; with no match the suite is simply added.
            if (suitesController.ListOfSuites.All(s => s.Id != suite.Id))
            {
                suitesController.AddSuite(suite);
                return;
            }
            var answer = MessageBox.Show(this, "A suite named \"" + suite.Id + "\" exists. Replace it (Yes) or add the new tests to it (No)?",
                Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Cancel in the message box leaves the suite list unchanged, yet the wizard still
            // closes with OK afterwards.
            if (answer == DialogResult.Yes)
                suitesController.ForceAddSuite(suite);
            else if (answer == DialogResult.No)
                suitesController.AppendToSuite(suite);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            controller.Next();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            controller.Back();
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            SuiteRunData suite;
            try
            {
                // Any exception from generation is logged and its message shown, and the wizard
                // stays open so the options can be changed.
                suite = GenerateSuite(SelectedType);
            }
            catch (Exception ex)
            {
                SelviTix.GeoData.Common.Util.Logger.Error("Generating a suite failed", ex);
                errorLabel.Text = ex.Message;
                return;
            }
            if (suite == null)
            {
                // An empty label means no step set a message, as when a choice dialog was
                // cancelled.
                if (errorLabel.Text.Length == 0)
                    errorLabel.Text = "No suite was generated.";
                return;
            }
            AddGeneratedSuite(suite);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void browseTsvButton_Click(object sender, EventArgs e)
        {
            // The chosen path replaces the value box text, which CreateGeneratorData reads as the
            // TSV file path for CustomQuery.
            using (var dialog = new OpenFileDialog { Filter = "Tab separated values (*.tsv)|*.tsv" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    valueTextBox.Text = dialog.FileName;
            }
        }
    }
}
