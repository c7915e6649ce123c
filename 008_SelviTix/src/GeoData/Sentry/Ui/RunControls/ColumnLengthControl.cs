/*
 * Edits a column length test: the user picks a table, a column to test, a length and optional
 * locator columns. IsValid marks each bad field through the error provider, and Data turns the
 * current choices into a WhereClauseData of type ColumnLength. Before use, InitializeControls or
 * InitializeControlsWithOriginalData fills the lists from a geodatabase. Any later table change
 * refills both column lists from the session's current geodatabase.
 */
using System;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
	public partial class ColumnLengthControl : RunControl
	{
		private TestDataType testDataType;
		public ColumnLengthControl(TestDataType testDataType)
		{
			InitializeComponent();
			this.testDataType = testDataType;
		}

		public ColumnLengthControl(TestData data, TestDataType testDataType)
			: base(data)
		{
			InitializeComponent();
			this.testDataType = testDataType;
		}

		public override TestData Data
		{
			get
			{
				// Both combo boxes' SelectedItem values are dereferenced, so read Data only after
				// IsValid has passed.
				string[] tableColumns = { columnToTestComboBox.SelectedItem.ToString() };
				string[] selectionLocators = UiUtil.ToStringArray(selectionLocatorListBox.SelectedItems);

				// The trimmed length text is stored in the where-clause slot, which
				// InitializeControlsWithOriginalData reads back into the text box.
				var testData = new WhereClauseData(new TableTestData(tablesComboBox.SelectedItem.ToString(), tableColumns, lengthTextBox.Text.Trim(), selectionLocators), TestDataType.ColumnLength, allowNullChkBox.Checked);

				// When editing an existing test, its Id is copied so the rebuilt data carries the
				// same identity.
				if (OriginalData != null)
					testData.Id = OriginalData.Id;

				return testData;
			}
		}

		public override bool IsValid
		{
			get
			{
				// Every check runs even after one fails, so each invalid field gets its own error
				// marker.
				bool isValid = true;

				if (string.IsNullOrEmpty(tablesComboBox.Text.Trim()))
				{
					invalidDataErrorProvider.SetError(tablesComboBox, UiSettings.Default.ErrorSelectTable);
					isValid = false;
				}

				if (string.IsNullOrEmpty(columnToTestComboBox.Text.Trim()))
				{
					invalidDataErrorProvider.SetError(columnToTestComboBox, UiSettings.Default.ErrorSelectColumn);
					isValid = false;
				}

				if (string.IsNullOrEmpty(lengthTextBox.Text.Trim()))
				{
					invalidDataErrorProvider.SetError(lengthTextBox, UiSettings.Default.ErrorInputValue);
					isValid = false;
				}

				int length;

				// Empty text fails both checks, and this second message replaces the first on the
				// same box; " 5 " trims and parses as 5, while "5a" fails only here.
				if (!int.TryParse(lengthTextBox.Text.Trim(), out length))
				{
					invalidDataErrorProvider.SetError(lengthTextBox,
														"Length is not a valid integer.  Please check your entry and try again.");
					isValid = false;
				}

				return isValid;
			}
		}

		public override void InitializeControls(LhGeodatabase gdb)
		{
			UiUtil.PopulateComboBoxFeatureClassesAndTables(tablesComboBox, gdb.Tables, gdb.FeatureClasses);
			// A geodatabase without tables leaves nothing selected and no columns to list.
			if (tablesComboBox.SelectedItem != null)
				UiUtil.PopulateDropDown(selectionLocatorListBox, UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(), gdb.Tables, gdb.FeatureClasses));
		}

		public override void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
		{
			UiUtil.PopulateComboBoxFeatureClassesAndTables(tablesComboBox, gdb.Tables, gdb.FeatureClasses);
			// If the stored table is no longer in the list, the first listed table stays selected and
			// the stored column, length and locators are not restored.
			int tableIndex = tablesComboBox.FindStringExact(originalData.TableOne.Name);
			if (tableIndex < 0)
				return;
			// Setting SelectedIndex raises the change handler only when the index differs, so the
			// lists below are refilled explicitly.
			tablesComboBox.SelectedIndex = tableIndex;

			UiUtil.PopulateDropDown(columnToTestComboBox, UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(), gdb.Tables, gdb.FeatureClasses));
			UiUtil.PopulateDropDown(selectionLocatorListBox, UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(), gdb.Tables, gdb.FeatureClasses));

			// A stored column no longer present gives -1, which leaves no column selected.
			columnToTestComboBox.SelectedIndex = columnToTestComboBox.FindStringExact(originalData.TableOne.Columns[0]);
			lengthTextBox.Text = originalData.TableOne.WhereClause;
			UiUtil.SelectItems(selectionLocatorListBox, originalData.TableOne.ReferenceColumns);
		}

		private void tableToTestSelectedIndexChanged(object sender, EventArgs e)
		{
			// The geodatabase comes from the session, not from the one passed to the initialise
			// methods.
			var gdb = SessionManager.Instance.GeodatabaseManager.Db;
			UiUtil.PopulateDropDown(columnToTestComboBox, UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(), gdb.Tables, gdb.FeatureClasses));
			UiUtil.PopulateDropDown(selectionLocatorListBox, UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(), gdb.Tables, gdb.FeatureClasses));
		}
	}
}
