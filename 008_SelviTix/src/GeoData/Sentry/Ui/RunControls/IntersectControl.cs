/*
 * Edits an intersect test: a feature class with its filter text and columns, a Use Tolerance flag,
 * and a grid of ConnectivityFilter rows, each pairing a feature class with a filter text. The main
 * combo box and the grid's feature class column are both filled from the geodatabase, with
 * different network types. When editing, InitializeControlsWithOriginalData restores every field,
 * then refills the grid through connectivityFilterBindingSource while the grid is detached from
 * it. Data reads the tolerance box, copies the grid rows with GetFilters into a new
 * IntersectTestData and keeps the original Id.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui.Util;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    public class IntersectControl : RunControl
    {
        // Required Declaration
        private System.Windows.Forms.Label columnsLabel;
        private System.Windows.Forms.ListBox columnsListBox;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the ConnectivityFilter rows shown in filterTestDataView; it is created with
        /// components, so Dispose releases it with the container.
        /// </summary>
        private System.Windows.Forms.BindingSource connectivityFilterBindingSource;
        private System.Windows.Forms.Label featureClassLabel;
        private System.Windows.Forms.ComboBox featureClassComboBox;
        private System.Windows.Forms.DataGridView filterTestDataView;
        private System.Windows.Forms.TextBox featureWhereClauseTextBox;
        private System.Windows.Forms.DataGridViewComboBoxColumn featureClassColumn;
        private DataGridViewTextBoxColumn whereClauseDataGridViewTextBoxColumn;
        private Label lblTolerance;
        private CheckBox chkTolerance;
        private System.Windows.Forms.Label whereClauseLabel;

        /// <summary>
        /// Cleared on each IsValid read; holds at most the one name that check can add.
        /// </summary>
        private readonly ArrayList requiredItems = new ArrayList();

        public IntersectControl()
        {
            InitializeComponent();
            // Comes after InitializeComponent because it works on the grid that
            // InitializeComponent creates.
            AddNewRowsThroughBinding(filterTestDataView);
        }

        public IntersectControl(TestData data) : base(data)
        {
            InitializeComponent();
            AddNewRowsThroughBinding(filterTestDataView);
        }

        public override TestData Data
        {
            get
            {
                // Needs a selected feature class, as the single-table controls do; IsValid checks
                // only that, not the filter rows.
                IntersectTestData intersectTestData = new IntersectTestData(
                    new TableTestData(
                        ((LhFeatureClass)featureClassComboBox.SelectedItem).Name,
                        new string[] { },
                        this.featureWhereClauseTextBox.Text.Trim(),
                        columnsListBox.SelectedItems.ToStringArray()),
                    GetFilters());

                intersectTestData.UseTolerance = chkTolerance.Checked;

                if (OriginalData != null)
                    intersectTestData.Id = this.OriginalData.Id;

                return intersectTestData;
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
            if (featureClass != null)
                this.featureClassComboBox.SelectedItem = featureClass;

            // Feature class columns- column and reference columns share two array indexes, must be combined.
            string[] totalColumns = this.OriginalData.TableOne.Columns
                .Union(this.OriginalData.TableOne.ReferenceColumns).ToArray();
            UiUtil.SelectItems(this.columnsListBox, totalColumns);

            // Use Tolerance
            chkTolerance.Checked = ((IntersectTestData)OriginalData).UseTolerance;

            // Filled unbound: Mono's grid moves to the row for new records when a first item is added.
            filterTestDataView.DataSource = null;
            foreach (ConnectivityFilter cFilter in ((IntersectTestData)OriginalData).Filters)
            {
                // Filters naming a feature class absent from the geodatabase are logged and
                // skipped, so they also drop out of the filters that the next Data read returns.
                if (gdb.FeatureClasses.ContainsKey(cFilter.Table))
                {
                    // The cell value becomes the geodatabase's own Name for the key that was
                    // found.
                    cFilter.Table = gdb.FeatureClasses[cFilter.Table].Name;
                    connectivityFilterBindingSource.Add(cFilter);
                }
                else
                    Logger.Info(string.Format("IntersectControl.SetValues - Feature Class {0} does not exist for filter.", cFilter.Table));
            }
            // Reattaching shows all added filters at once; GetFilters casts DataSource to
            // BindingSource, so it must be set back here.
            filterTestDataView.DataSource = connectivityFilterBindingSource;
        }

        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // Populate the feature classes and their columns.
            UiUtil.PopulateDropDown(this.featureClassComboBox, gdb.FeatureClasses, LhNetworkType.Junction);

            // Populate the feature class drop downs for the DataGridView
            UiUtil.PopulateDataGridComboBox(this.featureClassColumn, gdb.FeatureClasses, LhNetworkType.Simple, LhNetworkType.Junction);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            featureClassLabel = new System.Windows.Forms.Label();
            columnsLabel = new System.Windows.Forms.Label();
            featureClassComboBox = new System.Windows.Forms.ComboBox();
            columnsListBox = new System.Windows.Forms.ListBox();
            whereClauseLabel = new System.Windows.Forms.Label();
            featureWhereClauseTextBox = new System.Windows.Forms.TextBox();
            filterTestDataView = new System.Windows.Forms.DataGridView();
            featureClassColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            whereClauseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            connectivityFilterBindingSource = new System.Windows.Forms.BindingSource(components);
            lblTolerance = new System.Windows.Forms.Label();
            chkTolerance = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)filterTestDataView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)connectivityFilterBindingSource).BeginInit();
            SuspendLayout();
            // 
            // featureClassLabel
            // 
            featureClassLabel.Location = new System.Drawing.Point(3, 3);
            featureClassLabel.Name = "featureClassLabel";
            featureClassLabel.Size = new System.Drawing.Size(87, 18);
            featureClassLabel.TabIndex = 0;
            featureClassLabel.Text = "Feature Class";
            // 
            // columnsLabel
            // 
            columnsLabel.Location = new System.Drawing.Point(3, 27);
            columnsLabel.Name = "columnsLabel";
            columnsLabel.Size = new System.Drawing.Size(104, 19);
            columnsLabel.TabIndex = 1;
            columnsLabel.Text = UiSettings.Default.LocatorColumn;
            // 
            // featureClassComboBox
            // 
            featureClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            featureClassComboBox.Location = new System.Drawing.Point(113, 3);
            featureClassComboBox.Name = "featureClassComboBox";
            featureClassComboBox.Size = new System.Drawing.Size(265, 21);
            featureClassComboBox.TabIndex = 2;
            featureClassComboBox.SelectedIndexChanged += featureClassComboBox_SelectedIndexChanged;
            // 
            // columnsListBox
            // 
            columnsListBox.Location = new System.Drawing.Point(113, 27);
            columnsListBox.Name = "columnsListBox";
            columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            columnsListBox.Size = new System.Drawing.Size(388, 82);
            columnsListBox.TabIndex = 3;
            // 
            // whereClauseLabel
            // 
            whereClauseLabel.Location = new System.Drawing.Point(3, 112);
            whereClauseLabel.Name = "whereClauseLabel";
            whereClauseLabel.Size = new System.Drawing.Size(104, 23);
            whereClauseLabel.TabIndex = 4;
            whereClauseLabel.Text = "Feature Class Filter";
            // 
            // featureWhereClauseTextBox
            // 
            featureWhereClauseTextBox.Location = new System.Drawing.Point(113, 112);
            featureWhereClauseTextBox.Multiline = true;
            featureWhereClauseTextBox.Name = "featureWhereClauseTextBox";
            featureWhereClauseTextBox.Size = new System.Drawing.Size(388, 48);
            featureWhereClauseTextBox.TabIndex = 5;
            // 
            // filterTestDataView
            // 
            filterTestDataView.AutoGenerateColumns = false;
            filterTestDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            filterTestDataView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { featureClassColumn, whereClauseDataGridViewTextBoxColumn });
            filterTestDataView.DataSource = connectivityFilterBindingSource;
            filterTestDataView.Location = new System.Drawing.Point(3, 189);
            filterTestDataView.Name = "filterTestDataView";
            filterTestDataView.ShowCellErrors = false;
            filterTestDataView.ShowRowErrors = false;
            filterTestDataView.Size = new System.Drawing.Size(498, 141);
            filterTestDataView.TabIndex = 13;
            filterTestDataView.DataError += DateErrorHandler;
            // 
            // featureClassColumn
            // 
            featureClassColumn.DataPropertyName = "Table";
            featureClassColumn.HeaderText = "Feature Class";
            featureClassColumn.MinimumWidth = 150;
            featureClassColumn.Name = "featureClassColumn";
            featureClassColumn.Width = 150;
            // 
            // whereClauseDataGridViewTextBoxColumn
            // 
            whereClauseDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            whereClauseDataGridViewTextBoxColumn.DataPropertyName = "WhereClause";
            whereClauseDataGridViewTextBoxColumn.HeaderText = "Filter";
            whereClauseDataGridViewTextBoxColumn.Name = "whereClauseDataGridViewTextBoxColumn";
            // 
            // connectivityFilterBindingSource
            // 
            connectivityFilterBindingSource.DataSource = typeof(ConnectivityFilter);
            // 
            // lblTolerance
            // 
            lblTolerance.Location = new System.Drawing.Point(3, 166);
            lblTolerance.Name = "lblTolerance";
            lblTolerance.Size = new System.Drawing.Size(104, 17);
            lblTolerance.TabIndex = 14;
            lblTolerance.Text = "Use Tolerance";
            // 
            // chkTolerance
            // 
            chkTolerance.AutoSize = true;
            chkTolerance.Location = new System.Drawing.Point(113, 166);
            chkTolerance.Name = "chkTolerance";
            chkTolerance.Size = new System.Drawing.Size(15, 14);
            chkTolerance.TabIndex = 15;
            chkTolerance.UseVisualStyleBackColor = true;
            // 
            // IntersectControl
            // 
            AutoSize = true;
            Controls.Add(chkTolerance);
            Controls.Add(lblTolerance);
            Controls.Add(filterTestDataView);
            Controls.Add(featureWhereClauseTextBox);
            Controls.Add(whereClauseLabel);
            Controls.Add(columnsListBox);
            Controls.Add(featureClassComboBox);
            Controls.Add(columnsLabel);
            Controls.Add(featureClassLabel);
            Name = "IntersectControl";
            Size = new System.Drawing.Size(542, 344);
            ((System.ComponentModel.ISupportInitialize)filterTestDataView).EndInit();
            ((System.ComponentModel.ISupportInitialize)connectivityFilterBindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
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
            // Refills the column list for the newly selected class; the grid's feature class
            // column is left as it is.
            UpdateFeatureColumns(this.columnsListBox, (LhFeatureClass)this.featureClassComboBox.SelectedItem);
        }

        private ConnectivityFilter[] GetFilters()
        {
            // Copies the binding source's current list into a new typed array; an empty grid
            // yields an empty array, and later rows added or removed in the grid do not change a
            // returned array.
            return (ConnectivityFilter[])new ArrayList(((BindingSource)this.filterTestDataView.DataSource).List).ToArray(typeof(ConnectivityFilter));
        }

        private void DateErrorHandler(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError keeps the grid from showing its default error dialog; with
            // ShowCellErrors and ShowRowErrors off, this log line is the only trace of a bad
            // feature class or column value.
            SelviTix.GeoData.Common.Util.Logger.Info("Invalid Feature Class value or column in Intersect data grid.");
        }
    }
}
