/*
 * Edits one custom-query test: a table or feature class from the combo box, locator columns from
 * the list box, and free SQL typed in or loaded from an .exp file. InitializeControls or
 * InitializeControlsWithOriginalData fill the controls from a geodatabase, and changing the table
 * refills the column list. IsValid marks each bad field through the error provider, and rejects
 * SQL containing any configured forbidden word. Data then packs the current inputs into a
 * CustomQuery WhereClauseData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    /// <summary>
    /// Control for custom query test type
    /// </summary>
    public class CustomQueryControl : RunControl
    {

        /// <summary>
        /// Padded, upper-cased forbidden words, built once on first use and shared by every
        /// instance.
        /// </summary>
        private static string[] _illegalSql;

        private IContainer components;
        private Label sqlQueryLabel;
        private TextBox sqlQueryTextBox;
        private ListBox selectionLocatorListBox;
        private Label label4;
        private ComboBox tablesComboBox;
        private Label label1;
        private ErrorProvider invalidDataErrorProvider;
        private Button loadExpressionButton;

        /// <summary>
        /// default constructor
        /// </summary>
        public CustomQueryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// constructor with testdata
        /// </summary>
        public CustomQueryControl(TestData data)
            : base(data)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Populates a newly constructed RunData instance and returns it
        /// </summary>
        public override TestData Data
        {
            get
            {
                // SelectedItem must be non-null below; IsValid reports an empty table as invalid.
                string[] selectedColumns = UiUtil.ToStringArray(selectionLocatorListBox.SelectedItems);

                var tableRange = new SelviTix.GeoData.Sentry.Data.Sentry.WhereClauseData(
                        new TableTestData(tablesComboBox.SelectedItem.ToString(),
                            new string[0],
                            sqlQueryTextBox.Text.Trim(),
                            selectedColumns), TestDataType.CustomQuery);

                // Keeps the edited test's Id so the result replaces it rather than adding a new
                // one.
                if (OriginalData != null)
                {
                    tableRange.Id = OriginalData.Id;
                }

                return tableRange;
            }
        }

        /// <summary>
        /// Determines if the inputs are valid
        /// </summary>
        public override bool IsValid
        {
            get
            {
                var valid = true;


                // All three checks always run, with no early return, so every failing field gets
                // its own error marker.
                if (string.IsNullOrEmpty(tablesComboBox.Text.Trim()))
                {
                    invalidDataErrorProvider.SetError(tablesComboBox, UiSettings.Default.ErrorSelectTable);
                    valid = false;
                }


                if (string.IsNullOrEmpty(sqlQueryTextBox.Text.Trim()))
                {
                    invalidDataErrorProvider.SetError(sqlQueryTextBox, UiSettings.Default.ErrorInputValue);
                    valid = false;
                }


                if (!IsSqlLegal(sqlQueryTextBox.Text.Trim()))
                {
                    invalidDataErrorProvider.SetError(sqlQueryTextBox, "Please remove invalid SQL.");
                    valid = false;
                }

                return valid;
            }
        }

        private static bool IsSqlLegal(string sqlStatement)
        {
            if (_illegalSql == null)
            {
                // A setting of "drop,alter" would yield " DROP " and " ALTER ", so only whole
                // words match.
                _illegalSql = UiSettings.Default.InvalidStringsForCustomQuery
                    .Split(',').Select(item => @" " + item.ToUpper() + " ").ToArray();
            }

            // Each whitespace character becomes a space, and the text is padded so words at either
            // end also match. For example "x\tdrop y" becomes " X DROP Y ", which matches " DROP
            // ", while "dropped" gives " DROPPED ", which does not.
            var upperSqlStatement = " " + Regex.Replace(sqlStatement, @"\s", " ").ToUpper() + " ";
            var isLegal = true;
            if (_illegalSql.FirstOrDefault(upperSqlStatement.Contains) != null)
            {
                isLegal = false;
            }


            return isLegal;
        }

        /// <summary>
        /// Lists all tables and feature classes of the given geodatabase.
        /// </summary>
        public override void InitializeControls(LhGeodatabase gdb)
        {
            UiUtil.PopulateComboBoxFeatureClassesAndTables(tablesComboBox, gdb.Tables, gdb.FeatureClasses);
            // Columns are listed only when populating the combo box left an item selected.
            if (tablesComboBox.SelectedItem != null)
            {
                UiUtil.PopulateDropDown(selectionLocatorListBox,
                    UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(),gdb.Tables,
                        gdb.FeatureClasses));
            }
        }

        public override void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
        {
            UiUtil.PopulateComboBoxFeatureClassesAndTables(tablesComboBox, gdb.Tables, gdb.FeatureClasses);
            // FindStringExact returns -1 when the saved table is gone, which leaves nothing
            // selected and the column list unfilled. A real match also fires
            // tableToTestSelectedIndexChanged.
            tablesComboBox.SelectedIndex = tablesComboBox.FindStringExact(originalData.TableOne.Name);
            if (tablesComboBox.SelectedItem != null)
            {
                UiUtil.PopulateDropDown(selectionLocatorListBox,
                    UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(),gdb.Tables,
                        gdb.FeatureClasses));
            }
            // The query and column selection come after the list is filled, since SelectItems can
            // only select items already present.
            sqlQueryTextBox.Text = originalData.TableOne.WhereClause;

            UiUtil.SelectItems(selectionLocatorListBox, originalData.TableOne.ReferenceColumns);
        }

        private void tableToTestSelectedIndexChanged(object sender, EventArgs e)
        {
            // Reads columns from the session's current geodatabase, not the one passed to the
            // initialize methods.
            var gdb = SessionManager.Instance.GeodatabaseManager.Db;
            if (tablesComboBox.SelectedItem == null)
            {
                return;
            }
            UiUtil.PopulateDropDown(selectionLocatorListBox, 
                UiUtil.GetColumns(tablesComboBox.SelectedItem.ToString(),
                    gdb.Tables,
                    gdb.FeatureClasses));
        }

        private void loadExpressionButton_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = @"Expression File (*.exp)|*.exp",
                FilterIndex = 2,
                RestoreDirectory = true,
                Multiselect = false
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.CheckFileExists)
            {
                using (var sr = new StreamReader(openFileDialog.FileName))
                {
                    var expressionString = sr.ReadToEnd();

                    // Strips NUL characters from the file text, then replaces the whole query with
                    // what remains.
                    expressionString = expressionString.Replace("\0","");

                    sqlQueryTextBox.Text = expressionString;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The error provider is created with components, so Dispose releases
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.sqlQueryTextBox = new TextBox();
            this.sqlQueryLabel = new Label();
            this.selectionLocatorListBox = new ListBox();
            this.label4 = new Label();
            this.tablesComboBox = new ComboBox();
            this.label1 = new Label();
            this.invalidDataErrorProvider = new ErrorProvider(this.components);
            this.loadExpressionButton = new Button();
            ((ISupportInitialize)(this.invalidDataErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // sqlQueryTextBox
            // 
            this.sqlQueryTextBox.Location = new Point(122, 219);
            this.sqlQueryTextBox.Margin = new Padding(4, 3, 4, 3);
            this.sqlQueryTextBox.Multiline = true;
            this.sqlQueryTextBox.Name = "sqlQueryTextBox";
            this.sqlQueryTextBox.Size = new Size(405, 224);
            this.sqlQueryTextBox.TabIndex = 1;
            // 
            // sqlQueryLabel
            // 
            this.sqlQueryLabel.AutoSize = true;
            this.sqlQueryLabel.Location = new Point(4, 223);
            this.sqlQueryLabel.Margin = new Padding(4, 0, 4, 0);
            this.sqlQueryLabel.Name = "sqlQueryLabel";
            this.sqlQueryLabel.Size = new Size(63, 15);
            this.sqlQueryLabel.TabIndex = 0;
            this.sqlQueryLabel.Text = "SQL Query";
            // 
            // selectionLocatorListBox
            // 
            this.selectionLocatorListBox.FormattingEnabled = true;
            this.selectionLocatorListBox.ItemHeight = 15;
            this.selectionLocatorListBox.Location = new Point(122, 43);
            this.selectionLocatorListBox.Margin = new Padding(4, 3, 4, 3);
            this.selectionLocatorListBox.Name = "selectionLocatorListBox";
            this.selectionLocatorListBox.SelectionMode = SelectionMode.MultiExtended;
            this.selectionLocatorListBox.Size = new Size(405, 169);
            this.selectionLocatorListBox.TabIndex = 31;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(4, 43);
            this.label4.Margin = new Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(98, 15);
            this.label4.TabIndex = 30;
            this.label4.Text = "Locator Columns";
            // 
            // tablesComboBox
            // 
            this.tablesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tablesComboBox.FormattingEnabled = true;
            this.tablesComboBox.Location = new Point(122, 12);
            this.tablesComboBox.Margin = new Padding(4, 3, 4, 3);
            this.tablesComboBox.Name = "tablesComboBox";
            this.tablesComboBox.Size = new Size(405, 23);
            this.tablesComboBox.TabIndex = 29;
            this.tablesComboBox.SelectedIndexChanged += new EventHandler(this.tableToTestSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(4, 12);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(78, 15);
            this.label1.TabIndex = 26;
            this.label1.Text = "Subtype Field";
            // 
            // invalidDataErrorProvider
            // 
            this.invalidDataErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.invalidDataErrorProvider.ContainerControl = this;
            // 
            // loadExpressionButton
            // 
            this.loadExpressionButton.Location = new Point(410, 449);
            this.loadExpressionButton.Margin = new Padding(4, 3, 4, 3);
            this.loadExpressionButton.Name = "loadExpressionButton";
            this.loadExpressionButton.Size = new Size(117, 27);
            this.loadExpressionButton.TabIndex = 32;
            this.loadExpressionButton.Text = "Load Expression";
            this.loadExpressionButton.UseVisualStyleBackColor = true;
            this.loadExpressionButton.Click += new EventHandler(this.loadExpressionButton_Click);
            // 
            // CustomQueryControl
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.loadExpressionButton);
            this.Controls.Add(this.selectionLocatorListBox);
            this.Controls.Add(this.sqlQueryTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.sqlQueryLabel);
            this.Controls.Add(this.tablesComboBox);
            this.Controls.Add(this.label1);
            this.Margin = new Padding(4, 3, 4, 3);
            this.Name = "CustomQueryControl";
            this.Size = new Size(542, 591);
            ((ISupportInitialize)(this.invalidDataErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
