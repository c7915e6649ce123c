/*
 * Edits a duplicate test on a single feature class. The user picks the class from a combo box that
 * lists every feature class, types an optional where clause, and selects columns. Changing the
 * combo selection passes the chosen class to UpdateFeatureColumns with the column list. IsValid
 * requires only a chosen class. Data builds a DuplicateTestData from the class name, the trimmed
 * where clause and the selected columns, and carries over the saved Id when a test is being
 * edited.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    public partial class DuplicateControl : RunControl
    {
        private Label columnsLabel;
        private ListBox columnsListBox;
        private IContainer components;
        private Label featureClassLabel;
        private ComboBox featureClassComboBox;
        private TextBox featureWhereClauseTextBox;
        private Label whereClauseLabel;
        /// <summary>
        /// Names of missing inputs, cleared and refilled on each IsValid read.
        /// </summary>
        private readonly ArrayList requiredItems = new ArrayList();

        public DuplicateControl(TestData data) : base(data)
        {
            InitializeComponent();
        }

        public DuplicateControl()
        {
            InitializeComponent();
        }

        public override TestData Data
        {
            get
            {
                
                // The cast and Name access throw when nothing is selected, so callers should check
                // IsValid first.
                var test = new DuplicateTestData(
                    new TableTestData(
                        ((LhFeatureClass) featureClassComboBox.SelectedItem).Name
                        , new string[0]
                        , featureWhereClauseTextBox.Text.Trim()
                        , UiUtil.ToStringArray(columnsListBox.SelectedItems)));

                // OriginalData is set only when an existing test is being edited; keeping its Id
                // ties the result to that test.
                if (OriginalData != null)
                {
                    test.Id = OriginalData.Id;
                }
                return test;
            }
        }

        public override bool IsValid
        {
            get
            {
                requiredItems.Clear();
                // Only the feature class is required; a blank where clause and no selected columns
                // are accepted.
                if (featureClassComboBox.SelectedIndex == -1)
                {
                    requiredItems.Add("Feature Classes");
                }

                return requiredItems.Count == 0;
            }
        }

        public override void InitializeControls(LhGeodatabase gdb)
        {
            PopulateDropDowns(gdb);
        }

        public override void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
        {
            InitializeControls(gdb);
            featureWhereClauseTextBox.Text = OriginalData.TableOne.WhereClause;
            // A saved name missing from gdb leaves the first feature class selected.
            gdb.FeatureClasses.TryGetValue(OriginalData.TableOne.Name, out LhFeatureClass fc);
            // Selecting the class fires the change handler, which calls UpdateFeatureColumns
            // before the saved columns are selected on the next lines.
            if (fc != null)
                featureClassComboBox.SelectedItem = fc;
            // Union removes repeats, so a column saved both as a column and as a reference column
            // is selected once.
            var columns = OriginalData.TableOne.Columns.Union(OriginalData.TableOne.ReferenceColumns).ToArray();
            columnsListBox.SelectItems(columns);
        }

        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // Every feature class can hold duplicates, so none is filtered out.
            UiUtil.PopulateDropDown(featureClassComboBox, gdb.FeatureClasses, new LhStringKeyDictionary<LhTable>());
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.featureClassLabel = new System.Windows.Forms.Label();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.featureClassComboBox = new System.Windows.Forms.ComboBox();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.whereClauseLabel = new System.Windows.Forms.Label();
            this.featureWhereClauseTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // featureClassLabel
            // 
            this.featureClassLabel.Location = new System.Drawing.Point(3, 3);
            this.featureClassLabel.Name = "featureClassLabel";
            this.featureClassLabel.Size = new System.Drawing.Size(87, 18);
            this.featureClassLabel.TabIndex = 0;
            this.featureClassLabel.Text = "Feature Class";
            // 
            // columnsLabel
            // 
            this.columnsLabel.Location = new System.Drawing.Point(3, 27);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Size = new System.Drawing.Size(104, 19);
            this.columnsLabel.TabIndex = 1;
            this.columnsLabel.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.LocatorColumn;
            // 
            // featureClassComboBox
            // 
            this.featureClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.featureClassComboBox.Location = new System.Drawing.Point(113, 3);
            this.featureClassComboBox.Name = "featureClassComboBox";
            this.featureClassComboBox.Size = new System.Drawing.Size(265, 21);
            this.featureClassComboBox.TabIndex = 2;
            this.featureClassComboBox.SelectedIndexChanged += new System.EventHandler(this.featureClassComboBox_SelectedIndexChanged);
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new System.Drawing.Point(113, 27);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.columnsListBox.Size = new System.Drawing.Size(388, 82);
            this.columnsListBox.TabIndex = 3;
            // 
            // whereClauseLabel
            // 
            this.whereClauseLabel.Location = new System.Drawing.Point(3, 112);
            this.whereClauseLabel.Name = "whereClauseLabel";
            this.whereClauseLabel.Size = new System.Drawing.Size(104, 23);
            this.whereClauseLabel.TabIndex = 4;
            this.whereClauseLabel.Text = "Feature Class Filter";
            // 
            // featureWhereClauseTextBox
            // 
            this.featureWhereClauseTextBox.Location = new System.Drawing.Point(113, 112);
            this.featureWhereClauseTextBox.Multiline = true;
            this.featureWhereClauseTextBox.Name = "featureWhereClauseTextBox";
            this.featureWhereClauseTextBox.Size = new System.Drawing.Size(388, 48);
            this.featureWhereClauseTextBox.TabIndex = 5;
            // 
            // DuplicateControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.featureWhereClauseTextBox);
            this.Controls.Add(this.whereClauseLabel);
            this.Controls.Add(this.columnsListBox);
            this.Controls.Add(this.featureClassComboBox);
            this.Controls.Add(this.columnsLabel);
            this.Controls.Add(this.featureClassLabel);
            this.Name = "DuplicateControl";
            this.Size = new System.Drawing.Size(542, 344);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null) 
                {
                    // Here InitializeComponent creates components, so it is normally non-null by
                    // the time the control is disposed.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void featureClassComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The cast expects only LhFeatureClass items in the combo box. When the selection is
            // cleared, null is passed on.
            UpdateFeatureColumns(columnsListBox, (LhFeatureClass)featureClassComboBox.SelectedItem);
        }
    }
}
