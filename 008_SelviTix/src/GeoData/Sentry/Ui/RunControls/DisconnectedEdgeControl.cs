/*
 * Edits the settings of a disconnected-edge test: a grid of feature-class filters bound to
 * ConnectivityFilter objects, a tolerance checkbox, and a multi-select list of columns from every
 * table in the session database. InitializeControls fills the grid's feature-class choices and the
 * column list. InitializeControlsWithOriginalData runs it first and then restores a saved test.
 * Data and IsValid both read the rows through GetFilters, which needs the grid bound to its
 * BindingSource. Data packs the rows, columns and checkbox into a new DisconnectedEdgeTestData.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    public class DisconnectedEdgeControl : RunControl
    {
        private Label columnsLabel;
        private ListBox columnsListBox;
        private IContainer components;
        private BindingSource connectivityFilterBindingSource;
        private DataGridView filterTestDataView;
        private DataGridViewComboBoxColumn featureClassColumn;
        private DataGridViewTextBoxColumn whereClauseDataGridViewTextBoxColumn;
        private Label lblTolerance;
        private CheckBox chkTolerance;
        /// <summary>
        /// Names of inputs that failed validation; the list is rebuilt on each IsValid read.
        /// </summary>
        private readonly ArrayList requiredItems = new ArrayList();

        public DisconnectedEdgeControl()
        {
            InitializeComponent();
            AddNewRowsThroughBinding(filterTestDataView);
        }

        public DisconnectedEdgeControl(TestData data) : base(data)
        {
            InitializeComponent();
            AddNewRowsThroughBinding(filterTestDataView);
        }

        public override TestData Data
        {
            get
            {
                GetFilters();
                // The table part carries no name or where clause, only the selected columns; the
                // feature classes and their where clauses travel in the filter array instead.
                var test = new DisconnectedEdgeTestData(new TableTestData(null, new string[0], null,
                    UiUtil.ToStringArray(columnsListBox.SelectedItems)), GetFilters());
                test.UseTolerance = chkTolerance.Checked;
                // Copying the Id keeps an edited test tied to the one it was loaded from; a new
                // test keeps whatever Id the constructor gives it.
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

                // An empty grid counts as valid. Each invalid row adds its own entry, so two bad
                // rows give a count of 2, but only the zero test matters.
                foreach (var item in GetFilters())
                {
                    if (!item.Valid)
                    {
                        requiredItems.Add("Filters");
                    }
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
            // Union drops duplicates, so a column stored both as a column and as a reference
            // column is selected once.
            var columns = OriginalData.TableOne.Columns.Union(OriginalData.TableOne.ReferenceColumns).ToArray();
            columnsListBox.SelectItems(columns);
            // The saved data must be a DisconnectedEdgeTestData, or this cast throws.
            chkTolerance.Checked = ((DisconnectedEdgeTestData)OriginalData).UseTolerance;
            // Filled unbound: Mono's grid moves to the row for new records when a first item is added.
            filterTestDataView.DataSource = null;
            foreach (var filter in ((DisconnectedEdgeTestData)OriginalData).Filters)
            {
                if (gdb.FeatureClasses.ContainsKey(filter.Table))
                {
                    // The saved table name is replaced with the Name of the feature class found
                    // under that key, so the row shows the geodatabase's own name for it.
                    filter.Table = gdb.FeatureClasses[filter.Table].Name;
                    connectivityFilterBindingSource.Add(filter);
                }
                else
                {
                    // A filter naming a feature class absent from gdb is logged and not added, so
                    // it is gone the next time Data is read.
                    Logger.Info($"IntersectControl.SetValues - Feature Class {filter.Table} does not exist for filter.");
                }
            }
            // GetFilters cannot run between the unbinding above and this rebinding, because its
            // cast needs a BindingSource.
            filterTestDataView.DataSource = connectivityFilterBindingSource;
        }

        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // The combo column is filled from the geodatabase's feature classes, with
            // PolygonNetwork and Topology passed as the network-type argument.
            featureClassColumn.PopulateDataGridComboBox(gdb.FeatureClasses,
                new[] { LhNetworkType.PolygonNetwork, LhNetworkType.Topology });


            // The columns come from every table in the session database, not from one feature
            // class, and are sorted before they are shown.
            var cols = SessionManager.Instance.GeodatabaseManager.Db.AllColumns;
            Array.Sort(cols);
            columnsListBox.PopulateDropDown(cols);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void featureClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private ConnectivityFilter[] GetFilters()
        {
            // Copies the bound list into a typed array, so adding or removing items in the result
            // leaves the grid's rows unchanged.
            return (ConnectivityFilter[])new ArrayList(((BindingSource)filterTestDataView.DataSource).List).ToArray(typeof(ConnectivityFilter));
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.filterTestDataView = new System.Windows.Forms.DataGridView();
            this.featureClassColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.whereClauseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.connectivityFilterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblTolerance = new System.Windows.Forms.Label();
            this.chkTolerance = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.filterTestDataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectivityFilterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // columnsLabel
            // 
            this.columnsLabel.Location = new System.Drawing.Point(3, 256);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Size = new System.Drawing.Size(104, 19);
            this.columnsLabel.TabIndex = 1;
            this.columnsLabel.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.LocatorColumn;
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new System.Drawing.Point(113, 256);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.columnsListBox.Size = new System.Drawing.Size(388, 82);
            this.columnsListBox.TabIndex = 3;
            // 
            // filterTestDataView
            // 
            this.filterTestDataView.AutoGenerateColumns = false;
            this.filterTestDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filterTestDataView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.featureClassColumn,
            this.whereClauseDataGridViewTextBoxColumn});
            this.filterTestDataView.DataSource = this.connectivityFilterBindingSource;
            this.filterTestDataView.Location = new System.Drawing.Point(3, 10);
            this.filterTestDataView.Name = "filterTestDataView";
            this.filterTestDataView.ShowCellErrors = false;
            this.filterTestDataView.ShowRowErrors = false;
            this.filterTestDataView.Size = new System.Drawing.Size(498, 212);
            this.filterTestDataView.TabIndex = 13;
            this.filterTestDataView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DateErrorHandler);
            // 
            // featureClassColumn
            // 
            this.featureClassColumn.DataPropertyName = "Table";
            this.featureClassColumn.HeaderText = "Feature Class";
            this.featureClassColumn.MinimumWidth = 150;
            this.featureClassColumn.Name = "featureClassColumn";
            this.featureClassColumn.Width = 150;
            // 
            // whereClauseDataGridViewTextBoxColumn
            // 
            this.whereClauseDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.whereClauseDataGridViewTextBoxColumn.DataPropertyName = "WhereClause";
            this.whereClauseDataGridViewTextBoxColumn.HeaderText = "Filter";
            this.whereClauseDataGridViewTextBoxColumn.Name = "whereClauseDataGridViewTextBoxColumn";
            // 
            // connectivityFilterBindingSource
            // 
            this.connectivityFilterBindingSource.DataSource = typeof(SelviTix.GeoData.Sentry.Data.Connectivity.ConnectivityFilter);
            // 
            // lblTolerance
            // 
            this.lblTolerance.Location = new System.Drawing.Point(3, 232);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(104, 17);
            this.lblTolerance.TabIndex = 14;
            this.lblTolerance.Text = "Use Tolerance";
            // 
            // chkTolerance
            // 
            this.chkTolerance.AutoSize = true;
            this.chkTolerance.Location = new System.Drawing.Point(113, 232);
            this.chkTolerance.Name = "chkTolerance";
            this.chkTolerance.Size = new System.Drawing.Size(15, 14);
            this.chkTolerance.TabIndex = 15;
            this.chkTolerance.UseVisualStyleBackColor = true;
            // 
            // DisconnectedEdgeControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.chkTolerance);
            this.Controls.Add(this.lblTolerance);
            this.Controls.Add(this.filterTestDataView);
            this.Controls.Add(this.columnsListBox);
            this.Controls.Add(this.columnsLabel);
            this.Name = "DisconnectedEdgeControl";
            this.Size = new System.Drawing.Size(542, 359);
            ((System.ComponentModel.ISupportInitialize)(this.filterTestDataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectivityFilterBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        /// <summary>
        /// Handling DataError stops the grid from showing its default error dialog for a bad cell
        /// value; the problem is only logged.
        /// </summary>
        private void DateErrorHandler(object sender, DataGridViewDataErrorEventArgs e)
        {
            Logger.Info("Invalid Feature Class value or column in Intersect data grid.");
        }
    }
}
