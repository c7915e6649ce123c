/*
 * Shows one suite's name, description and tests, and passes every change to a
 * SuitePropertiesController built from the given suite. The tests grid is bound to a private
 * DataTable that is cleared and refilled from the controller's ListOfTests whenever that list
 * raises ListChanged. The button handlers never touch the table; they only call the controller.
 * Grid rows are mapped back to list positions before any edit, copy or remove. Save trims both
 * text boxes, hands them to the controller and closes the dialog with OK.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Ui
{
    /// <summary>
    /// Name, description and tests of one suite. Tests are added and edited through
    /// <see cref="TestPropertiesForm"/>.
    /// </summary>
    public partial class SuitePropertiesForm : Form, ISuitePropertiesView
    {
        private readonly SuitePropertiesController controller;
        private readonly DataTable testsTable = new DataTable();

        /// <summary>
        /// A null suite creates a new one, which joins the suites on the first save.
        /// </summary>
        public SuitePropertiesForm(SuiteRunData suite)
        {
            InitializeComponent();
            // The controller must exist before the text boxes are filled, because SuiteData
            // supplies their values.
            controller = new SuitePropertiesController(this, suite);
            nameTextBox.Text = controller.SuiteData.Id;
            descriptionTextBox.Text = controller.SuiteData.Description;

            testsTable.Columns.Add(SuitePropertiesController.TestIdColumn);
            testsTable.Columns.Add(SuitePropertiesController.TypeColumnName);
            testsTable.Columns.Add(SuitePropertiesController.ParametersColumnName);
            // Only the Modified column is typed, so it holds DateTime values rather than text.
            testsTable.Columns.Add(SuitePropertiesController.ModifiedColumnName, typeof(DateTime));
            testsGrid.DataSource = testsTable;
            testTypeComboBox.Items.AddRange(TestPropertiesForm.EditableTypes.Select(t => new LhListItem(t.ToUiString(), t)).ToArray());
            // Selecting index 0 requires at least one editable test type.
            testTypeComboBox.SelectedIndex = 0;
            // Every Add, Update, Copy and Remove becomes visible only through this subscription.
            controller.ListOfTests.ListChanged += (sender, e) => RefreshTests();
            RefreshTests();
            UpdateLastModified();
        }

        public void UpdateLastModified()
        {
            lastModifiedLabel.Text = "Last modified: " + controller.SuiteData.LastModified;
        }

        private void RefreshTests()
        {
            // The rows are rebuilt in list order instead of patched, so grid row positions follow
            // the list as it now stands.
            testsTable.Rows.Clear();
            foreach (var test in controller.ListOfTests)
            {
                testsTable.Rows.Add(test.Id, test.PresentationName, DescribeParameters(test), test.LastModified);
            }
        }

        /// <summary>
        /// Describes the first table's settings, for example name Roads, columns A and B and where
        /// clause X &gt; 1 give "Roads (A, B): X &gt; 1". A missing table gives an empty string,
        /// and empty parts are left out.
        /// </summary>
        private static string DescribeParameters(TestData test)
        {
            var table = test.TableOne;
            if (table == null)
                return string.Empty;
            var text = table.Name ?? string.Empty;
            if (table.Columns != null && table.Columns.Length > 0)
                text += " (" + string.Join(", ", table.Columns) + ")";
            if (!string.IsNullOrEmpty(table.WhereClause))
                text += ": " + table.WhereClause;
            return text;
        }

        /// <summary>
        /// The positions in ListOfTests of the selected grid rows.
        /// </summary>
        private int[] SelectedTestIndices()
        {
            // Rows that do not resolve to a test give -1 and are dropped. The rest are sorted
            // ascending, so selecting rows for list positions 2 and 0 yields [0, 2].
            return testsGrid.SelectedRows.Cast<DataGridViewRow>()
                .Select(row => controller.ListOfTests.IndexOf(controller.GetTest(testsTable, row.Index)))
                .Where(index => index >= 0).OrderBy(index => index).ToArray();
        }

        private void addTestButton_Click(object sender, EventArgs e)
        {
            var type = (TestDataType)((LhListItem)testTypeComboBox.SelectedItem).LhValue;
            using (var form = new TestPropertiesForm(type, null))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    controller.Add(form.Data);
            }
        }

        private void editTestButton_Click(object sender, EventArgs e)
        {
            // Double-clicking the grid also runs this handler, but only the first selected test is
            // edited.
            var indices = SelectedTestIndices();
            if (indices.Length == 0)
                return;
            var test = controller.ListOfTests[indices[0]];
            // Test types that TestPropertiesForm cannot edit get a message instead of a form.
            if (!TestPropertiesForm.EditableTypes.Contains(test.TestDataType))
            {
                MessageBox.Show(this, test.PresentationName + " tests have no settings to edit here.", Text);
                return;
            }
            using (var form = new TestPropertiesForm(test.TestDataType, test))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    controller.Update(indices[0], form.Data);
            }
        }

        private void copyTestButton_Click(object sender, EventArgs e)
        {
            var indices = SelectedTestIndices();
            if (indices.Length > 0)
                controller.Copy(indices[0]);
        }

        private void removeTestButton_Click(object sender, EventArgs e)
        {
            var indices = SelectedTestIndices();
            if (indices.Length > 0)
                controller.Remove(indices);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name shows an error and keeps the dialog open without
            // saving.
            if (string.IsNullOrEmpty(nameTextBox.Text.Trim()))
            {
                errorProvider.SetError(nameTextBox, "Please enter a suite name.");
                return;
            }
            controller.Save(nameTextBox.Text.Trim(), descriptionTextBox.Text.Trim());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
