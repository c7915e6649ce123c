using SelviTix.Pro.GeoData.Sentry.Ui.Common;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    partial class ConnectivityControl
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            CheckBoxProperties checkBoxProperties2 = new CheckBoxProperties();
            this.featureClassLabel = new System.Windows.Forms.Label();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.junctionFeatureClassComboBox = new System.Windows.Forms.ComboBox();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.whereClauseLabel = new System.Windows.Forms.Label();
            this.featureWhereClauseTextBox = new System.Windows.Forms.TextBox();
            this.filterJunctionEdgeDataView = new System.Windows.Forms.DataGridView();
            this.featureClassColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.whereClauseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Terminal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.junctionEdgeFilterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblTolerance = new System.Windows.Forms.Label();
            this.chkTolerance = new System.Windows.Forms.CheckBox();
            this.filterEdgeJunctionEdgeDataView = new System.Windows.Forms.DataGridView();
            this.Filter1TableName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Filter1WhereClause = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Filter2TableName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Filter2WhereClause = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.edgeJunctionEdgeFilterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cboLineFeatureClasses = new SelviTix.Pro.GeoData.Sentry.Ui.Common.CheckBoxComboBox();
            this.filter1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filter2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.terminalDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filter1TableNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filter2TableNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filter1WhereClauseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filter2WhereClauseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.filterJunctionEdgeDataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.junctionEdgeFilterBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterEdgeJunctionEdgeDataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edgeJunctionEdgeFilterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // featureClassLabel
            // 
            this.featureClassLabel.Location = new System.Drawing.Point(3, 3);
            this.featureClassLabel.Name = "featureClassLabel";
            this.featureClassLabel.Size = new System.Drawing.Size(142, 18);
            this.featureClassLabel.TabIndex = 0;
            this.featureClassLabel.Text = "Junction Feature Class";
            // 
            // columnsLabel
            // 
            this.columnsLabel.Location = new System.Drawing.Point(3, 27);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Size = new System.Drawing.Size(104, 19);
            this.columnsLabel.TabIndex = 1;
            this.columnsLabel.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.LocatorColumn;
            // 
            // junctionFeatureClassComboBox
            // 
            this.junctionFeatureClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.junctionFeatureClassComboBox.Location = new System.Drawing.Point(151, 3);
            this.junctionFeatureClassComboBox.Name = "junctionFeatureClassComboBox";
            this.junctionFeatureClassComboBox.Size = new System.Drawing.Size(265, 21);
            this.junctionFeatureClassComboBox.TabIndex = 2;
            this.junctionFeatureClassComboBox.SelectedIndexChanged += new System.EventHandler(this.featureClassComboBox_SelectedIndexChanged);
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new System.Drawing.Point(151, 27);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.columnsListBox.Size = new System.Drawing.Size(375, 82);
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
            this.featureWhereClauseTextBox.Location = new System.Drawing.Point(151, 112);
            this.featureWhereClauseTextBox.Multiline = true;
            this.featureWhereClauseTextBox.Name = "featureWhereClauseTextBox";
            this.featureWhereClauseTextBox.Size = new System.Drawing.Size(375, 48);
            this.featureWhereClauseTextBox.TabIndex = 5;
            // 
            // filterJunctionEdgeDataView
            // 
            this.filterJunctionEdgeDataView.AutoGenerateColumns = false;
            this.filterJunctionEdgeDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filterJunctionEdgeDataView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.featureClassColumn,
            this.whereClauseDataGridViewTextBoxColumn,
            this.Terminal});
            this.filterJunctionEdgeDataView.DataSource = this.junctionEdgeFilterBindingSource;
            this.filterJunctionEdgeDataView.Location = new System.Drawing.Point(3, 234);
            this.filterJunctionEdgeDataView.Name = "filterJunctionEdgeDataView";
            this.filterJunctionEdgeDataView.ShowCellErrors = false;
            this.filterJunctionEdgeDataView.ShowRowErrors = false;
            this.filterJunctionEdgeDataView.Size = new System.Drawing.Size(523, 111);
            this.filterJunctionEdgeDataView.TabIndex = 13;
            this.filterJunctionEdgeDataView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DateErrorHandler);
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
            // Terminal
            // 
            this.Terminal.DataPropertyName = "Terminal";
            this.Terminal.HeaderText = "Terminal";
            this.Terminal.Name = "Terminal";
            // 
            // junctionEdgeFilterBindingSource
            // 
            this.junctionEdgeFilterBindingSource.DataSource = typeof(SelviTix.GeoData.Sentry.Data.Connectivity.TerminalConnectivityFilter);
            // 
            // lblTolerance
            // 
            this.lblTolerance.Location = new System.Drawing.Point(3, 163);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(104, 17);
            this.lblTolerance.TabIndex = 14;
            this.lblTolerance.Text = "Use Tolerance";
            // 
            // chkTolerance
            // 
            this.chkTolerance.AutoSize = true;
            this.chkTolerance.Location = new System.Drawing.Point(151, 166);
            this.chkTolerance.Name = "chkTolerance";
            this.chkTolerance.Size = new System.Drawing.Size(15, 14);
            this.chkTolerance.TabIndex = 15;
            this.chkTolerance.UseVisualStyleBackColor = true;
            // 
            // filterEdgeJunctionEdgeDataView
            // 
            this.filterEdgeJunctionEdgeDataView.AutoGenerateColumns = false;
            this.filterEdgeJunctionEdgeDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filterEdgeJunctionEdgeDataView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Filter1TableName,
            this.Filter1WhereClause,
            this.Filter2TableName,
            this.Filter2WhereClause,
            this.dataGridViewTextBoxColumn1,
            this.filter1DataGridViewTextBoxColumn,
            this.filter2DataGridViewTextBoxColumn,
            this.terminalDataGridViewTextBoxColumn,
            this.filter1TableNameDataGridViewTextBoxColumn,
            this.filter2TableNameDataGridViewTextBoxColumn,
            this.filter1WhereClauseDataGridViewTextBoxColumn,
            this.filter2WhereClauseDataGridViewTextBoxColumn});
            this.filterEdgeJunctionEdgeDataView.DataSource = this.edgeJunctionEdgeFilterBindingSource;
            this.filterEdgeJunctionEdgeDataView.Location = new System.Drawing.Point(3, 364);
            this.filterEdgeJunctionEdgeDataView.Name = "filterEdgeJunctionEdgeDataView";
            this.filterEdgeJunctionEdgeDataView.ShowCellErrors = false;
            this.filterEdgeJunctionEdgeDataView.ShowRowErrors = false;
            this.filterEdgeJunctionEdgeDataView.Size = new System.Drawing.Size(523, 111);
            this.filterEdgeJunctionEdgeDataView.TabIndex = 16;
            this.filterEdgeJunctionEdgeDataView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.filterEdgeJunctionEdgeDataView_DataError);
            // 
            // Filter1TableName
            // 
            this.Filter1TableName.DataPropertyName = "Filter1TableName";
            this.Filter1TableName.HeaderText = "From Feature Class";
            this.Filter1TableName.Name = "Filter1TableName";
            this.Filter1TableName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Filter1TableName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Filter1WhereClause
            // 
            this.Filter1WhereClause.DataPropertyName = "Filter1WhereClause";
            this.Filter1WhereClause.HeaderText = "From Filter";
            this.Filter1WhereClause.Name = "Filter1WhereClause";
            // 
            // Filter2TableName
            // 
            this.Filter2TableName.DataPropertyName = "Filter2TableName";
            this.Filter2TableName.HeaderText = "To Feature Class";
            this.Filter2TableName.Name = "Filter2TableName";
            this.Filter2TableName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Filter2TableName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Filter2WhereClause
            // 
            this.Filter2WhereClause.DataPropertyName = "Filter2WhereClause";
            this.Filter2WhereClause.HeaderText = "To Filter";
            this.Filter2WhereClause.Name = "Filter2WhereClause";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Terminal";
            this.dataGridViewTextBoxColumn1.HeaderText = "Terminal";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // edgeJunctionEdgeFilterBindingSource
            // 
            this.edgeJunctionEdgeFilterBindingSource.DataSource = typeof(SelviTix.GeoData.Sentry.Data.Connectivity.ConnectivityFilterPair);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 348);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(162, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Edge Junction Edge Filters:";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 218);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(162, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Junction Edge Filters:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 194);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(127, 17);
            this.label3.TabIndex = 19;
            this.label3.Text = "Line Feature Classes";
            // 
            // cboLineFeatureClasses
            // 
            checkBoxProperties2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboLineFeatureClasses.CheckBoxProperties = checkBoxProperties2;
            this.cboLineFeatureClasses.DisplayMemberSingleItem = "";
            this.cboLineFeatureClasses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLineFeatureClasses.FormattingEnabled = true;
            this.cboLineFeatureClasses.Location = new System.Drawing.Point(151, 194);
            this.cboLineFeatureClasses.Name = "cboLineFeatureClasses";
            this.cboLineFeatureClasses.Size = new System.Drawing.Size(265, 21);
            this.cboLineFeatureClasses.TabIndex = 21;
            this.cboLineFeatureClasses.SelectedIndexChanged += new System.EventHandler(this.cboLineFeatureClasses_SelectedIndexChanged);
            // 
            // filter1DataGridViewTextBoxColumn
            // 
            this.filter1DataGridViewTextBoxColumn.DataPropertyName = "Filter1";
            this.filter1DataGridViewTextBoxColumn.HeaderText = "Filter1";
            this.filter1DataGridViewTextBoxColumn.Name = "filter1DataGridViewTextBoxColumn";
            // 
            // filter2DataGridViewTextBoxColumn
            // 
            this.filter2DataGridViewTextBoxColumn.DataPropertyName = "Filter2";
            this.filter2DataGridViewTextBoxColumn.HeaderText = "Filter2";
            this.filter2DataGridViewTextBoxColumn.Name = "filter2DataGridViewTextBoxColumn";
            // 
            // terminalDataGridViewTextBoxColumn
            // 
            this.terminalDataGridViewTextBoxColumn.DataPropertyName = "Terminal";
            this.terminalDataGridViewTextBoxColumn.HeaderText = "Terminal";
            this.terminalDataGridViewTextBoxColumn.Name = "terminalDataGridViewTextBoxColumn";
            // 
            // filter1TableNameDataGridViewTextBoxColumn
            // 
            this.filter1TableNameDataGridViewTextBoxColumn.DataPropertyName = "Filter1TableName";
            this.filter1TableNameDataGridViewTextBoxColumn.HeaderText = "Filter1TableName";
            this.filter1TableNameDataGridViewTextBoxColumn.Name = "filter1TableNameDataGridViewTextBoxColumn";
            // 
            // filter2TableNameDataGridViewTextBoxColumn
            // 
            this.filter2TableNameDataGridViewTextBoxColumn.DataPropertyName = "Filter2TableName";
            this.filter2TableNameDataGridViewTextBoxColumn.HeaderText = "Filter2TableName";
            this.filter2TableNameDataGridViewTextBoxColumn.Name = "filter2TableNameDataGridViewTextBoxColumn";
            // 
            // filter1WhereClauseDataGridViewTextBoxColumn
            // 
            this.filter1WhereClauseDataGridViewTextBoxColumn.DataPropertyName = "Filter1WhereClause";
            this.filter1WhereClauseDataGridViewTextBoxColumn.HeaderText = "Filter1WhereClause";
            this.filter1WhereClauseDataGridViewTextBoxColumn.Name = "filter1WhereClauseDataGridViewTextBoxColumn";
            // 
            // filter2WhereClauseDataGridViewTextBoxColumn
            // 
            this.filter2WhereClauseDataGridViewTextBoxColumn.DataPropertyName = "Filter2WhereClause";
            this.filter2WhereClauseDataGridViewTextBoxColumn.HeaderText = "Filter2WhereClause";
            this.filter2WhereClauseDataGridViewTextBoxColumn.Name = "filter2WhereClauseDataGridViewTextBoxColumn";
            // 
            // ConnectivityControl
            //
            this.AutoSize = true;
            this.Controls.Add(this.cboLineFeatureClasses);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.filterEdgeJunctionEdgeDataView);
            this.Controls.Add(this.chkTolerance);
            this.Controls.Add(this.lblTolerance);
            this.Controls.Add(this.filterJunctionEdgeDataView);
            this.Controls.Add(this.featureWhereClauseTextBox);
            this.Controls.Add(this.whereClauseLabel);
            this.Controls.Add(this.columnsListBox);
            this.Controls.Add(this.junctionFeatureClassComboBox);
            this.Controls.Add(this.columnsLabel);
            this.Controls.Add(this.featureClassLabel);
            this.Name = "ConnectivityControl";
            this.Size = new System.Drawing.Size(542, 516);
            ((System.ComponentModel.ISupportInitialize)(this.filterJunctionEdgeDataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.junctionEdgeFilterBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterEdgeJunctionEdgeDataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edgeJunctionEdgeFilterBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label featureClassLabel;
        private System.Windows.Forms.Label columnsLabel;
        private System.Windows.Forms.ComboBox junctionFeatureClassComboBox;
        private System.Windows.Forms.ListBox columnsListBox;
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource junctionEdgeFilterBindingSource;
        private System.Windows.Forms.Label whereClauseLabel;
        private System.Windows.Forms.TextBox featureWhereClauseTextBox;
        private System.Windows.Forms.DataGridView filterJunctionEdgeDataView;
        private System.Windows.Forms.Label lblTolerance;
        private System.Windows.Forms.CheckBox chkTolerance;
        private System.Windows.Forms.DataGridViewComboBoxColumn featureClassColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn whereClauseDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Terminal;
        private System.Windows.Forms.DataGridView filterEdgeJunctionEdgeDataView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.BindingSource edgeJunctionEdgeFilterBindingSource;
        private System.Windows.Forms.Label label3;
        private CheckBoxComboBox cboLineFeatureClasses;
        private System.Windows.Forms.DataGridViewComboBoxColumn Filter1TableName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Filter1WhereClause;
        private System.Windows.Forms.DataGridViewComboBoxColumn Filter2TableName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Filter2WhereClause;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn terminalDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter1TableNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter2TableNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter1WhereClauseDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter2WhereClauseDataGridViewTextBoxColumn;
    }
}
