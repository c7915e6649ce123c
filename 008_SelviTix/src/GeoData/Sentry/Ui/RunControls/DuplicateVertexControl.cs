/*
 * Edits the settings of a duplicate-vertex test: one feature class, an optional trimmed filter
 * text and a multi-selection of that class's columns. The host fills the combo box through
 * InitializeControls, or through InitializeControlsWithOriginalData when an existing test is
 * edited, and checks IsValid before reading Data. Choosing a feature class raises
 * SelectedIndexChanged, whose handler refills columnsListBox from that class, so columns can only
 * be picked after a class is chosen. Data packs the current selections into a new
 * DuplicateVertexTestData and keeps the edited test's Id.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui.Util;
using System;
using System.Collections;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    public class DuplicateVertexControl : RunControl
    {
        // Required Declaration
        private System.Windows.Forms.Label columnsLabel;
        private System.Windows.Forms.ListBox columnsListBox;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label featureClassLabel;
        private System.Windows.Forms.ComboBox featureClassComboBox;
        private System.Windows.Forms.TextBox featureWhereClauseTextBox;
        private System.Windows.Forms.Label whereClauseLabel;

        /// <summary>
        /// Names of required inputs found empty by the latest IsValid read; it is cleared on each
        /// read, so entries never pile up across checks.
        /// </summary>
        private readonly ArrayList requiredItems = new ArrayList();

        public DuplicateVertexControl(TestData data) : base(data)
        {
            InitializeComponent();
        }

        public DuplicateVertexControl()
        {
            InitializeComponent();
        }

        public override TestData Data
        {
            get
            {
                // Casts the selected item and reads its Name, so a feature class must be selected
                // first; IsValid reports that case. The second array is passed empty, and the
                // selected column items are turned into strings by ToStringArray.
                DuplicateVertexTestData duplicateTestData = new DuplicateVertexTestData(
                    new TableTestData(
                        ((LhFeatureClass)featureClassComboBox.SelectedItem).Name,
                        new string[] { },
                        this.featureWhereClauseTextBox.Text.Trim(),
                        columnsListBox.SelectedItems.ToStringArray()));

                // Copying the Id makes the result stand for the test being edited; with no
                // original data the Id is left as constructed.
                if (OriginalData != null)
                    duplicateTestData.Id = this.OriginalData.Id;

                return duplicateTestData;
            }
        }

        public override bool IsValid
        {
            get
            {
                requiredItems.Clear();

                // Check that the feature class combobox has a value
                if (this.featureClassComboBox.SelectedIndex == -1)
                    requiredItems.Add("Feature Classes");

                return requiredItems.Count == 0;
            }
        }

        public override void InitializeControls(LhGeodatabase gdb)
        {
            // Populate the drop down combo boxes.
            PopulateDropDowns(gdb);
        }

        public override void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
        {
            // Populate datasets
            InitializeControls(gdb);

            // Where clause
            this.featureWhereClauseTextBox.Text = this.OriginalData.TableOne.WhereClause;

            // Feature Class.
            gdb.FeatureClasses.TryGetValue(this.OriginalData.TableOne.Name, out LhFeatureClass featureClass);
            // Setting SelectedItem raises SelectedIndexChanged when the index changes, which
            // refills columnsListBox, so the column selection below must come after this step. A
            // name not found in the geodatabase leaves the combo box without that class selected.
            if (featureClass != null)
                this.featureClassComboBox.SelectedItem = featureClass;

            // Feature class columns- column and reference columns share two array indexes, must be combined.
            string[] totalColumns = this.OriginalData.TableOne.Columns
                .Union(this.OriginalData.TableOne.ReferenceColumns).ToArray();
            // Union drops repeats: Columns {A, B} and ReferenceColumns {B, C} give {A, B, C}, and
            // those names are then selected in the list.
            UiUtil.SelectItems(this.columnsListBox, totalColumns);
        }

        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // Populate the feature classes and their columns.
            UiUtil.PopulateDropDown(this.featureClassComboBox, gdb.FeatureClasses, LhNetworkType.Simple);
        }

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

            // featureClassLabel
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
            this.columnsLabel.Text = UiSettings.Default.LocatorColumn;
            // 
            // featureClassComboBox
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
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.columnsListBox.Size = new System.Drawing.Size(388, 82);
            this.columnsListBox.TabIndex = 3;
            // 
            // whereClauseLabel
            this.whereClauseLabel.Location = new System.Drawing.Point(3, 112);
            this.whereClauseLabel.Name = "whereClauseLabel";
            this.whereClauseLabel.Size = new System.Drawing.Size(104, 23);
            this.whereClauseLabel.TabIndex = 4;
            this.whereClauseLabel.Text = "Feature Class Filter";
            // 
            // featureWhereClauseTextBox
            this.featureWhereClauseTextBox.Location = new System.Drawing.Point(113, 112);
            this.featureWhereClauseTextBox.Multiline = true;
            this.featureWhereClauseTextBox.Name = "featureWhereClauseTextBox";
            this.featureWhereClauseTextBox.Size = new System.Drawing.Size(388, 48);
            this.featureWhereClauseTextBox.TabIndex = 5;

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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void featureClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateFeatureColumns(this.columnsListBox, (LhFeatureClass)this.featureClassComboBox.SelectedItem);
        }
    }
}
