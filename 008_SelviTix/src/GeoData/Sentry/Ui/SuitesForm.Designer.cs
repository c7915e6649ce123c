namespace SelviTix.GeoData.Sentry.Ui
{
    partial class SuitesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.suitesGrid = new System.Windows.Forms.DataGridView();
            this.idColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastModifiedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.runGroupBox = new System.Windows.Forms.GroupBox();
            this.reportFolderLabel = new System.Windows.Forms.Label();
            this.reportFolderTextBox = new System.Windows.Forms.TextBox();
            this.browseReportFolderButton = new System.Windows.Forms.Button();
            this.reportNameLabel = new System.Windows.Forms.Label();
            this.reportNameTextBox = new System.Windows.Forms.TextBox();
            this.maxErrorsLabel = new System.Windows.Forms.Label();
            this.maxErrorsUpDown = new System.Windows.Forms.NumericUpDown();
            this.exportAllErrorsCheckBox = new System.Windows.Forms.CheckBox();
            this.exportSpreadsheetCheckBox = new System.Windows.Forms.CheckBox();
            this.runButton = new System.Windows.Forms.Button();
            this.queueListView = new System.Windows.Forms.ListView();
            this.reportColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.stateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.progressColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.reportFileColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.stopButton = new System.Windows.Forms.Button();
            this.openReportButton = new System.Windows.Forms.Button();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.connectButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newSuiteButton = new System.Windows.Forms.ToolStripButton();
            this.editSuiteButton = new System.Windows.Forms.ToolStripButton();
            this.copySuiteButton = new System.Windows.Forms.ToolStripButton();
            this.removeSuiteButton = new System.Windows.Forms.ToolStripButton();
            this.generateButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.loadButton = new System.Windows.Forms.ToolStripButton();
            this.importButton = new System.Windows.Forms.ToolStripButton();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.connectionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.suitesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxErrorsUpDown)).BeginInit();
            this.runGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // suitesGrid
            // 
            this.suitesGrid.AllowUserToAddRows = false;
            this.suitesGrid.AllowUserToDeleteRows = false;
            this.suitesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.suitesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idColumn,
            this.descriptionColumn,
            this.lastModifiedColumn});
            this.suitesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.suitesGrid.Location = new System.Drawing.Point(0, 25);
            this.suitesGrid.ReadOnly = true;
            this.suitesGrid.RowHeadersVisible = false;
            this.suitesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.suitesGrid.Size = new System.Drawing.Size(900, 331);
            this.suitesGrid.TabIndex = 0;
            this.suitesGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.editSuiteButton_Click);
            this.suitesGrid.Name = "suitesGrid";
            // 
            // idColumn
            // 
            this.idColumn.DataPropertyName = "Id";
            this.idColumn.FillWeight = 35F;
            this.idColumn.HeaderText = "Suite";
            this.idColumn.Name = "idColumn";
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.DataPropertyName = "Description";
            this.descriptionColumn.FillWeight = 45F;
            this.descriptionColumn.HeaderText = "Description";
            this.descriptionColumn.Name = "descriptionColumn";
            // 
            // lastModifiedColumn
            // 
            this.lastModifiedColumn.DataPropertyName = "LastModified";
            this.lastModifiedColumn.FillWeight = 20F;
            this.lastModifiedColumn.HeaderText = "Last Modified";
            this.lastModifiedColumn.Name = "lastModifiedColumn";
            // 
            // runGroupBox
            // 
            this.runGroupBox.Controls.Add(this.reportFolderLabel);
            this.runGroupBox.Controls.Add(this.reportFolderTextBox);
            this.runGroupBox.Controls.Add(this.browseReportFolderButton);
            this.runGroupBox.Controls.Add(this.reportNameLabel);
            this.runGroupBox.Controls.Add(this.reportNameTextBox);
            this.runGroupBox.Controls.Add(this.maxErrorsLabel);
            this.runGroupBox.Controls.Add(this.maxErrorsUpDown);
            this.runGroupBox.Controls.Add(this.exportAllErrorsCheckBox);
            this.runGroupBox.Controls.Add(this.exportSpreadsheetCheckBox);
            this.runGroupBox.Controls.Add(this.runButton);
            this.runGroupBox.Controls.Add(this.queueListView);
            this.runGroupBox.Controls.Add(this.stopButton);
            this.runGroupBox.Controls.Add(this.openReportButton);
            this.runGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.runGroupBox.Location = new System.Drawing.Point(0, 356);
            this.runGroupBox.Size = new System.Drawing.Size(900, 262);
            this.runGroupBox.TabIndex = 1;
            this.runGroupBox.TabStop = false;
            this.runGroupBox.Text = "Run";
            this.runGroupBox.Name = "runGroupBox";
            // 
            // reportFolderLabel
            // 
            this.reportFolderLabel.AutoSize = true;
            this.reportFolderLabel.Location = new System.Drawing.Point(10, 25);
            this.reportFolderLabel.Size = new System.Drawing.Size(72, 13);
            this.reportFolderLabel.TabIndex = 0;
            this.reportFolderLabel.Text = "Report folder:";
            this.reportFolderLabel.Name = "reportFolderLabel";
            // 
            // reportFolderTextBox
            // 
            this.reportFolderTextBox.Location = new System.Drawing.Point(100, 22);
            this.reportFolderTextBox.Size = new System.Drawing.Size(400, 20);
            this.reportFolderTextBox.TabIndex = 1;
            this.reportFolderTextBox.Name = "reportFolderTextBox";
            // 
            // browseReportFolderButton
            // 
            this.browseReportFolderButton.Location = new System.Drawing.Point(506, 20);
            this.browseReportFolderButton.Size = new System.Drawing.Size(75, 23);
            this.browseReportFolderButton.TabIndex = 2;
            this.browseReportFolderButton.Text = "Browse...";
            this.browseReportFolderButton.UseVisualStyleBackColor = true;
            this.browseReportFolderButton.Click += new System.EventHandler(this.browseReportFolderButton_Click);
            this.browseReportFolderButton.Name = "browseReportFolderButton";
            // 
            // reportNameLabel
            // 
            this.reportNameLabel.AutoSize = true;
            this.reportNameLabel.Location = new System.Drawing.Point(600, 25);
            this.reportNameLabel.Size = new System.Drawing.Size(70, 13);
            this.reportNameLabel.TabIndex = 3;
            this.reportNameLabel.Text = "Report name:";
            this.reportNameLabel.Name = "reportNameLabel";
            // 
            // reportNameTextBox
            // 
            this.reportNameTextBox.Location = new System.Drawing.Point(680, 22);
            this.reportNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.reportNameTextBox.TabIndex = 4;
            this.reportNameTextBox.Name = "reportNameTextBox";
            // 
            // maxErrorsLabel
            // 
            this.maxErrorsLabel.AutoSize = true;
            this.maxErrorsLabel.Location = new System.Drawing.Point(10, 53);
            this.maxErrorsLabel.Size = new System.Drawing.Size(60, 13);
            this.maxErrorsLabel.TabIndex = 5;
            this.maxErrorsLabel.Text = "Max errors:";
            this.maxErrorsLabel.Name = "maxErrorsLabel";
            // 
            // maxErrorsUpDown
            // 
            this.maxErrorsUpDown.Location = new System.Drawing.Point(100, 50);
            this.maxErrorsUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.maxErrorsUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxErrorsUpDown.Size = new System.Drawing.Size(80, 20);
            this.maxErrorsUpDown.TabIndex = 6;
            this.maxErrorsUpDown.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.maxErrorsUpDown.Name = "maxErrorsUpDown";
            // 
            // exportAllErrorsCheckBox
            // 
            this.exportAllErrorsCheckBox.AutoSize = true;
            this.exportAllErrorsCheckBox.Location = new System.Drawing.Point(200, 51);
            this.exportAllErrorsCheckBox.Size = new System.Drawing.Size(104, 17);
            this.exportAllErrorsCheckBox.TabIndex = 7;
            this.exportAllErrorsCheckBox.Text = "Export all errors";
            this.exportAllErrorsCheckBox.UseVisualStyleBackColor = true;
            this.exportAllErrorsCheckBox.Name = "exportAllErrorsCheckBox";
            // 
            // exportSpreadsheetCheckBox
            // 
            this.exportSpreadsheetCheckBox.AutoSize = true;
            this.exportSpreadsheetCheckBox.Location = new System.Drawing.Point(340, 51);
            this.exportSpreadsheetCheckBox.Size = new System.Drawing.Size(115, 17);
            this.exportSpreadsheetCheckBox.TabIndex = 8;
            this.exportSpreadsheetCheckBox.Text = "Export spreadsheet";
            this.exportSpreadsheetCheckBox.UseVisualStyleBackColor = true;
            this.exportSpreadsheetCheckBox.Name = "exportSpreadsheetCheckBox";
            // 
            // runButton
            // 
            this.runButton.Location = new System.Drawing.Point(680, 48);
            this.runButton.Size = new System.Drawing.Size(200, 23);
            this.runButton.TabIndex = 9;
            this.runButton.Text = "Run Selected Suites";
            this.runButton.UseVisualStyleBackColor = true;
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            this.runButton.Name = "runButton";
            // 
            // queueListView
            // 
            this.queueListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.queueListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.reportColumnHeader,
            this.stateColumnHeader,
            this.progressColumnHeader,
            this.reportFileColumnHeader});
            this.queueListView.FullRowSelect = true;
            this.queueListView.HideSelection = false;
            this.queueListView.Location = new System.Drawing.Point(10, 80);
            this.queueListView.MultiSelect = false;
            this.queueListView.Size = new System.Drawing.Size(870, 140);
            this.queueListView.TabIndex = 10;
            this.queueListView.UseCompatibleStateImageBehavior = false;
            this.queueListView.View = System.Windows.Forms.View.Details;
            this.queueListView.SelectedIndexChanged += new System.EventHandler(this.queueListView_SelectedIndexChanged);
            this.queueListView.Name = "queueListView";
            // 
            // reportColumnHeader
            // 
            this.reportColumnHeader.Text = "Report";
            this.reportColumnHeader.Width = 160;
            this.reportColumnHeader.Name = "reportColumnHeader";
            // 
            // stateColumnHeader
            // 
            this.stateColumnHeader.Text = "State";
            this.stateColumnHeader.Width = 100;
            this.stateColumnHeader.Name = "stateColumnHeader";
            // 
            // progressColumnHeader
            // 
            this.progressColumnHeader.Text = "Progress / Result";
            this.progressColumnHeader.Width = 180;
            this.progressColumnHeader.Name = "progressColumnHeader";
            // 
            // reportFileColumnHeader
            // 
            this.reportFileColumnHeader.Text = "Report File";
            this.reportFileColumnHeader.Width = 420;
            this.reportFileColumnHeader.Name = "reportFileColumnHeader";
            // 
            // stopButton
            // 
            this.stopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(10, 228);
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 11;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            this.stopButton.Name = "stopButton";
            // 
            // openReportButton
            // 
            this.openReportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.openReportButton.Enabled = false;
            this.openReportButton.Location = new System.Drawing.Point(91, 228);
            this.openReportButton.Size = new System.Drawing.Size(100, 23);
            this.openReportButton.TabIndex = 12;
            this.openReportButton.Text = "Open Report";
            this.openReportButton.UseVisualStyleBackColor = true;
            this.openReportButton.Click += new System.EventHandler(this.openReportButton_Click);
            this.openReportButton.Name = "openReportButton";
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectButton,
            this.toolStripSeparator1,
            this.newSuiteButton,
            this.editSuiteButton,
            this.copySuiteButton,
            this.removeSuiteButton,
            this.generateButton,
            this.toolStripSeparator2,
            this.loadButton,
            this.importButton,
            this.saveButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Size = new System.Drawing.Size(900, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Name = "toolStrip";
            // 
            // connectButton
            // 
            this.connectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.connectButton.Text = "Connect...";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            this.connectButton.Name = "connectButton";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // newSuiteButton
            // 
            this.newSuiteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newSuiteButton.Text = "New Suite...";
            this.newSuiteButton.Click += new System.EventHandler(this.newSuiteButton_Click);
            this.newSuiteButton.Name = "newSuiteButton";
            // 
            // editSuiteButton
            // 
            this.editSuiteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.editSuiteButton.Text = "Properties...";
            this.editSuiteButton.Click += new System.EventHandler(this.editSuiteButton_Click);
            this.editSuiteButton.Name = "editSuiteButton";
            // 
            // copySuiteButton
            // 
            this.copySuiteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copySuiteButton.Text = "Copy";
            this.copySuiteButton.Click += new System.EventHandler(this.copySuiteButton_Click);
            this.copySuiteButton.Name = "copySuiteButton";
            // 
            // removeSuiteButton
            // 
            this.removeSuiteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.removeSuiteButton.Text = "Remove";
            this.removeSuiteButton.Click += new System.EventHandler(this.removeSuiteButton_Click);
            this.removeSuiteButton.Name = "removeSuiteButton";
            // 
            // generateButton
            // 
            this.generateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.generateButton.Text = "Generate...";
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            this.generateButton.Name = "generateButton";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // loadButton
            // 
            this.loadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.loadButton.Text = "Load...";
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            this.loadButton.Name = "loadButton";
            // 
            // importButton
            // 
            this.importButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.importButton.Text = "Import...";
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            this.importButton.Name = "importButton";
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveButton.Text = "Save As...";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            this.saveButton.Name = "saveButton";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 618);
            this.statusStrip.Size = new System.Drawing.Size(900, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Name = "statusStrip";
            // 
            // connectionStatusLabel
            // 
            this.connectionStatusLabel.Text = "Not connected";
            this.connectionStatusLabel.Name = "connectionStatusLabel";
            // 
            // SuitesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GeoData Sentry";
            this.Controls.Add(this.suitesGrid);
            this.Controls.Add(this.runGroupBox);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Name = "SuitesForm";
            ((System.ComponentModel.ISupportInitialize)(this.suitesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxErrorsUpDown)).EndInit();
            this.runGroupBox.ResumeLayout(false);
            this.runGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView suitesGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn idColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn lastModifiedColumn;
        private System.Windows.Forms.GroupBox runGroupBox;
        private System.Windows.Forms.Label reportFolderLabel;
        private System.Windows.Forms.TextBox reportFolderTextBox;
        private System.Windows.Forms.Button browseReportFolderButton;
        private System.Windows.Forms.Label reportNameLabel;
        private System.Windows.Forms.TextBox reportNameTextBox;
        private System.Windows.Forms.Label maxErrorsLabel;
        private System.Windows.Forms.NumericUpDown maxErrorsUpDown;
        private System.Windows.Forms.CheckBox exportAllErrorsCheckBox;
        private System.Windows.Forms.CheckBox exportSpreadsheetCheckBox;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.ListView queueListView;
        private System.Windows.Forms.ColumnHeader reportColumnHeader;
        private System.Windows.Forms.ColumnHeader stateColumnHeader;
        private System.Windows.Forms.ColumnHeader progressColumnHeader;
        private System.Windows.Forms.ColumnHeader reportFileColumnHeader;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button openReportButton;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton connectButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton newSuiteButton;
        private System.Windows.Forms.ToolStripButton editSuiteButton;
        private System.Windows.Forms.ToolStripButton copySuiteButton;
        private System.Windows.Forms.ToolStripButton removeSuiteButton;
        private System.Windows.Forms.ToolStripButton generateButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton loadButton;
        private System.Windows.Forms.ToolStripButton importButton;
        private System.Windows.Forms.ToolStripButton saveButton;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel connectionStatusLabel;
    }
}
