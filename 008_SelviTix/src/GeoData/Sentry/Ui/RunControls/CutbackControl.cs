/*
 * Edits one cutback test on a line feature class: a chosen class, locator columns, a filter clause
 * and a minimum angle. The combo box lists only Line feature classes. Choosing one refills the
 * column list through UpdateFeatureColumns. Data builds a CutbackTestData from the inputs, and
 * IsValid names the missing ones in requiredItems.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    /// <summary>
    /// Control for Cutback test type
    /// </summary>
    public class CutbackControl : RunControl
    {
        private Label columnsLabel;
        private ListBox columnsListBox;
        private IContainer components;
        private Label featureClassLabel;
        private ComboBox featureClassComboBox;
        private TextBox featureWhereClauseTextBox;
        private Label label1;
        private TextBox txtMinimumAngle;
        private Label whereClauseLabel;
        /// <summary>
        /// Labels of missing inputs, rebuilt on each IsValid read. The list is empty when the
        /// inputs are valid.
        /// </summary>
        private readonly ArrayList requiredItems = new ArrayList();

        /// <summary>
        /// default constructor
        /// </summary>
        public CutbackControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// constructor with testdata
        /// </summary>
        public CutbackControl(TestData data)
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
                var selectedColumns = UiUtil.ToStringArray(columnsListBox.SelectedItems);
                // The selected item is the LhFeatureClass itself, not a string, so its Name is
                // taken directly.
                var cutbackExample = new CutbackTestData(
                    new TableTestData(((LhFeatureClass)featureClassComboBox.SelectedItem).Name,
                        new string[0],
                        featureWhereClauseTextBox.Text.Trim(), 
                        selectedColumns));
                // Parses with the same current-culture rules as IsValid's TryParse, so text that
                // passed validation, such as "20", gives 20.0.
                cutbackExample.MinimumAngle = double.Parse(txtMinimumAngle.Text);
                if (OriginalData != null)
                {
                    cutbackExample.Id = OriginalData.Id;
                }

                return cutbackExample;
            }
        }

        /// <summary>
        /// Determines if the inputs are valid
        /// </summary>
        public override bool IsValid
        {
            get
            {
                requiredItems.Clear();

                if (featureClassComboBox.SelectedIndex == -1)
                {
                    requiredItems.Add("Feature Classes");
                }


                // Any parseable number passes, including negatives; no range is checked here.
                if (!double.TryParse(txtMinimumAngle.Text, out var _))
                {
                    requiredItems.Add("Minimum Length");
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
            // The combo box is filled first, so the saved feature class can be matched and
            // selected below.
            InitializeControls(gdb);
            // Table details come from the OriginalData property, while the angle is read from the
            // originalData argument.
            featureWhereClauseTextBox.Text = OriginalData.TableOne.WhereClause;
            if (gdb.FeatureClasses.ContainsKey(OriginalData.TableOne.Name))
            {
                var featureClass = gdb.FeatureClasses[OriginalData.TableOne.Name];
                // Setting SelectedItem fires the change handler, which fills columnsListBox before
                // the columns are selected below.
                featureClassComboBox.SelectedItem = featureClass;
            }
            txtMinimumAngle.Text = ((CutbackTestData)originalData).MinimumAngle.ToString();

            // Union drops duplicates, so a column saved both as a normal and a reference column is
            // selected once.
            var columns = OriginalData.TableOne.Columns
                .Union(OriginalData.TableOne.ReferenceColumns)
                .ToArray();
            UiUtil.SelectItems(columnsListBox, columns);
        }

        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // Passes LhNetworkType.Line so only line feature classes are offered.
            UiUtil.PopulateDropDown(featureClassComboBox, gdb.FeatureClasses, new[] { LhNetworkType.Line });
        }

        private void InitializeComponent()
        {
            this.featureClassLabel = new Label();
            this.columnsLabel = new Label();
            this.featureClassComboBox = new ComboBox();
            this.columnsListBox = new ListBox();
            this.whereClauseLabel = new Label();
            this.featureWhereClauseTextBox = new TextBox();
            this.label1 = new Label();
            this.txtMinimumAngle = new TextBox();
            this.SuspendLayout();
            // 
            // featureClassLabel
            // 
            this.featureClassLabel.Location = new Point(3, 3);
            this.featureClassLabel.Name = "featureClassLabel";
            this.featureClassLabel.Size = new Size(87, 18);
            this.featureClassLabel.TabIndex = 0;
            this.featureClassLabel.Text = "Feature Class";
            // 
            // columnsLabel
            // 
            this.columnsLabel.Location = new Point(3, 57);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Size = new Size(104, 19);
            this.columnsLabel.TabIndex = 1;
            this.columnsLabel.Text = UiSettings.Default.LocatorColumn;
            // 
            // featureClassComboBox
            // 
            this.featureClassComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.featureClassComboBox.Location = new Point(113, 3);
            this.featureClassComboBox.Name = "featureClassComboBox";
            this.featureClassComboBox.Size = new Size(265, 21);
            this.featureClassComboBox.TabIndex = 2;
            this.featureClassComboBox.SelectedIndexChanged += new EventHandler(this.featureClassComboBox_SelectedIndexChanged);
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new Point(113, 57);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.SelectionMode = SelectionMode.MultiExtended;
            this.columnsListBox.Size = new Size(388, 82);
            this.columnsListBox.TabIndex = 3;
            // 
            // whereClauseLabel
            // 
            this.whereClauseLabel.Location = new Point(3, 142);
            this.whereClauseLabel.Name = "whereClauseLabel";
            this.whereClauseLabel.Size = new Size(104, 23);
            this.whereClauseLabel.TabIndex = 4;
            this.whereClauseLabel.Text = "Feature Class Filter";
            // 
            // featureWhereClauseTextBox
            // 
            this.featureWhereClauseTextBox.Location = new Point(113, 142);
            this.featureWhereClauseTextBox.Multiline = true;
            this.featureWhereClauseTextBox.Name = "featureWhereClauseTextBox";
            this.featureWhereClauseTextBox.Size = new Size(388, 48);
            this.featureWhereClauseTextBox.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Location = new Point(3, 30);
            this.label1.Name = "label1";
            this.label1.Size = new Size(87, 18);
            this.label1.TabIndex = 6;
            this.label1.Text = "Min Angle";
            // 
            // txtMinimumAngle
            // 
            this.txtMinimumAngle.Location = new Point(113, 30);
            this.txtMinimumAngle.Name = "txtMinimumAngle";
            this.txtMinimumAngle.Size = new Size(100, 20);
            this.txtMinimumAngle.TabIndex = 7;
            this.txtMinimumAngle.Text = "20";
            // 
            // CutbackControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.txtMinimumAngle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.featureWhereClauseTextBox);
            this.Controls.Add(this.whereClauseLabel);
            this.Controls.Add(this.columnsListBox);
            this.Controls.Add(this.featureClassComboBox);
            this.Controls.Add(this.columnsLabel);
            this.Controls.Add(this.featureClassLabel);
            this.Name = "CutbackControl";
            this.Size = new Size(542, 344);
            this.ResumeLayout(false);
            this.PerformLayout();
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

        private void featureClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is cast to LhFeatureClass and passed on to fill the column list for
            // that class.
            UpdateFeatureColumns(columnsListBox,(LhFeatureClass) featureClassComboBox.SelectedItem);
        }
    }
}
