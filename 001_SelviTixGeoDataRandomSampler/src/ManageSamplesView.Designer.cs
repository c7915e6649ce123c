namespace SelviTix.GeoData.RandomSampler {
  partial class ManageSamplesView {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.BindingSource sampleBindingSource;
    private System.Windows.Forms.DataGridView samplesDataGridView;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    private System.Windows.Forms.Button deleteButton;
    private System.Windows.Forms.Button openButton;
    private System.Windows.Forms.Button resetButton;
    private System.Windows.Forms.Button applyButton;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.ComboBox exportComboBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel gridViewContainer;
    private System.Windows.Forms.DataGridViewTextBoxColumn sampleNameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn sampleMethodDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewImageColumn isLockedDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn lastEditUserIdColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn sampleSizeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn ErrorsCount;
    private System.Windows.Forms.DataGridViewTextBoxColumn VisitedCount;
    private System.Windows.Forms.DataGridViewTextBoxColumn PercentComplete;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataSetNameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn ReviewerColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn CreatedDateTime;
    private System.Windows.Forms.Button unlockButton;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageSamplesView));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
      this.samplesDataGridView = new System.Windows.Forms.DataGridView();
      this.lastEditUserIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ErrorsCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.VisitedCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.PercentComplete = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ReviewerColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.CreatedDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
      this.deleteButton = new System.Windows.Forms.Button();
      this.openButton = new System.Windows.Forms.Button();
      this.unlockButton = new System.Windows.Forms.Button();
      this.resetButton = new System.Windows.Forms.Button();
      this.applyButton = new System.Windows.Forms.Button();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.exportComboBox = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.gridViewContainer = new System.Windows.Forms.Panel();
      this.sampleNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.sampleMethodDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.isLockedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewImageColumn();
      this.sampleSizeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dataSetNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.sampleBindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize) (this.samplesDataGridView)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.flowLayoutPanel2.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.gridViewContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) (this.sampleBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // samplesDataGridView
      // 
      this.samplesDataGridView.AllowUserToAddRows = false;
      this.samplesDataGridView.AllowUserToDeleteRows = false;
      this.samplesDataGridView.AllowUserToOrderColumns = true;
      this.samplesDataGridView.AllowUserToResizeRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
      this.samplesDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.samplesDataGridView.AutoGenerateColumns = false;
      this.samplesDataGridView.BackgroundColor = System.Drawing.Color.Silver;
      this.samplesDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.samplesDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
      this.samplesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.samplesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.sampleNameDataGridViewTextBoxColumn,
        this.sampleMethodDataGridViewTextBoxColumn,
        this.isLockedDataGridViewCheckBoxColumn,
        this.lastEditUserIdColumn,
        this.sampleSizeDataGridViewTextBoxColumn,
        this.ErrorsCount,
        this.VisitedCount,
        this.PercentComplete,
        this.dataSetNameDataGridViewTextBoxColumn,
        this.ReviewerColumn,
        this.CreatedDateTime
      });
      this.samplesDataGridView.DataSource = this.sampleBindingSource;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.samplesDataGridView.DefaultCellStyle = dataGridViewCellStyle3;
      this.samplesDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.samplesDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.samplesDataGridView.Location = new System.Drawing.Point(3, 5);
      this.samplesDataGridView.Name = "samplesDataGridView";
      dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.samplesDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
      this.samplesDataGridView.RowHeadersWidth = 20;
      this.samplesDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.samplesDataGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.LemonChiffon;
      this.samplesDataGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
      this.samplesDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.samplesDataGridView.Size = new System.Drawing.Size(1125, 367);
      this.samplesDataGridView.TabIndex = 5;
      this.samplesDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellEndEditHandler);
      this.samplesDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.CellFormattingHandler);
      this.samplesDataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.DirtyStateChangedHandler);
      this.samplesDataGridView.RowHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.CellDoubleClickEventHandler);
      this.samplesDataGridView.SelectionChanged += new System.EventHandler(this.samplesDataGridView_SelectionChanged);
      // 
      // lastEditUserIdColumn
      // 
      this.lastEditUserIdColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.lastEditUserIdColumn.DataPropertyName = "LastEditUserId";
      dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
      this.lastEditUserIdColumn.DefaultCellStyle = dataGridViewCellStyle6;
      this.lastEditUserIdColumn.HeaderText = "LastEditUserId";
      this.lastEditUserIdColumn.MinimumWidth = 100;
      this.lastEditUserIdColumn.Name = "lastEditUserIdColumn";
      this.lastEditUserIdColumn.ReadOnly = true;
      this.lastEditUserIdColumn.Width = 101;
      // 
      // ErrorsCount
      // 
      this.ErrorsCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.ErrorsCount.DataPropertyName = "ErrorsCount";
      dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
      this.ErrorsCount.DefaultCellStyle = dataGridViewCellStyle7;
      this.ErrorsCount.HeaderText = "Errors";
      this.ErrorsCount.Name = "ErrorsCount";
      this.ErrorsCount.ReadOnly = true;
      this.ErrorsCount.Width = 59;
      // 
      // VisitedCount
      // 
      this.VisitedCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.VisitedCount.DataPropertyName = "VisitedCount";
      dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
      this.VisitedCount.DefaultCellStyle = dataGridViewCellStyle8;
      this.VisitedCount.HeaderText = "Visited";
      this.VisitedCount.Name = "VisitedCount";
      this.VisitedCount.ReadOnly = true;
      this.VisitedCount.Width = 63;
      // 
      // PercentComplete
      // 
      this.PercentComplete.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.PercentComplete.DataPropertyName = "PercentComplete";
      dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
      dataGridViewCellStyle9.Format = "N0";
      dataGridViewCellStyle9.NullValue = "0";
      this.PercentComplete.DefaultCellStyle = dataGridViewCellStyle9;
      this.PercentComplete.HeaderText = "% Complete";
      this.PercentComplete.MinimumWidth = 50;
      this.PercentComplete.Name = "PercentComplete";
      this.PercentComplete.ReadOnly = true;
      this.PercentComplete.Width = 90;
      // 
      // ReviewerColumn
      // 
      this.ReviewerColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.ReviewerColumn.DataPropertyName = "Reviewer";
      this.ReviewerColumn.HeaderText = "ReviewerColumn";
      this.ReviewerColumn.MinimumWidth = 30;
      this.ReviewerColumn.Name = "ReviewerColumn";
      this.ReviewerColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.ReviewerColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.ReviewerColumn.Width = 112;
      // 
      // CreatedDateTime
      // 
      this.CreatedDateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.CreatedDateTime.DataPropertyName = "CreatedAsString";
      this.CreatedDateTime.HeaderText = "Created";
      this.CreatedDateTime.Name = "CreatedDateTime";
      this.CreatedDateTime.ReadOnly = true;
      this.CreatedDateTime.Width = 69;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(1131, 30);
      this.tableLayoutPanel1.TabIndex = 12;
      // 
      // flowLayoutPanel2
      // 
      this.flowLayoutPanel2.Controls.Add(this.deleteButton);
      this.flowLayoutPanel2.Controls.Add(this.openButton);
      this.flowLayoutPanel2.Controls.Add(this.unlockButton);
      this.flowLayoutPanel2.Controls.Add(this.resetButton);
      this.flowLayoutPanel2.Controls.Add(this.applyButton);
      this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 3);
      this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
      this.flowLayoutPanel2.Name = "flowLayoutPanel2";
      this.flowLayoutPanel2.Size = new System.Drawing.Size(562, 24);
      this.flowLayoutPanel2.TabIndex = 11;
      // 
      // deleteButton
      // 
      this.deleteButton.Enabled = false;
      this.deleteButton.Location = new System.Drawing.Point(0, 3);
      this.deleteButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
      this.deleteButton.Name = "deleteButton";
      this.deleteButton.Size = new System.Drawing.Size(53, 21);
      this.deleteButton.TabIndex = 2;
      this.deleteButton.Text = "Delete";
      this.deleteButton.Click += new System.EventHandler(this.DeleteClick);
      // 
      // openButton
      // 
      this.openButton.Enabled = false;
      this.openButton.Location = new System.Drawing.Point(59, 3);
      this.openButton.Name = "openButton";
      this.openButton.Size = new System.Drawing.Size(43, 21);
      this.openButton.TabIndex = 1;
      this.openButton.Text = "Open";
      this.openButton.Click += new System.EventHandler(this.OpenButtonClick);
      // 
      // unlockButton
      // 
      this.unlockButton.Enabled = false;
      this.unlockButton.Location = new System.Drawing.Point(108, 3);
      this.unlockButton.Name = "unlockButton";
      this.unlockButton.Size = new System.Drawing.Size(50, 21);
      this.unlockButton.TabIndex = 9;
      this.unlockButton.Text = "Unlock";
      this.unlockButton.Click += new System.EventHandler(this.UnlockButtonClickHandler);
      // 
      // resetButton
      // 
      this.resetButton.Location = new System.Drawing.Point(164, 3);
      this.resetButton.Name = "resetButton";
      this.resetButton.Size = new System.Drawing.Size(53, 21);
      this.resetButton.TabIndex = 8;
      this.resetButton.Text = "Reset";
      this.resetButton.UseVisualStyleBackColor = true;
      this.resetButton.Click += new System.EventHandler(this.ResetButtonClickHandler);
      // 
      // applyButton
      // 
      this.applyButton.Location = new System.Drawing.Point(223, 3);
      this.applyButton.Name = "applyButton";
      this.applyButton.Size = new System.Drawing.Size(51, 21);
      this.applyButton.TabIndex = 7;
      this.applyButton.Text = "Apply";
      this.applyButton.UseVisualStyleBackColor = true;
      this.applyButton.Click += new System.EventHandler(this.ApplyButtonClickHandler);
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Controls.Add(this.exportComboBox);
      this.flowLayoutPanel1.Controls.Add(this.label1);
      this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(565, 3);
      this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(563, 24);
      this.flowLayoutPanel1.TabIndex = 12;
      // 
      // exportComboBox
      // 
      this.exportComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.exportComboBox.FormattingEnabled = true;
      this.exportComboBox.Location = new System.Drawing.Point(437, 3);
      this.exportComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
      this.exportComboBox.Name = "exportComboBox";
      this.exportComboBox.Size = new System.Drawing.Size(126, 21);
      this.exportComboBox.TabIndex = 9;
      this.exportComboBox.SelectedValueChanged += new System.EventHandler(this.ExportSelectedValueChangedHandler);
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(391, 7);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(40, 13);
      this.label1.TabIndex = 10;
      this.label1.Text = "Export:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // gridViewContainer
      // 
      this.gridViewContainer.Controls.Add(this.samplesDataGridView);
      this.gridViewContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridViewContainer.Location = new System.Drawing.Point(0, 30);
      this.gridViewContainer.Name = "gridViewContainer";
      this.gridViewContainer.Padding = new System.Windows.Forms.Padding(3, 5, 3, 3);
      this.gridViewContainer.Size = new System.Drawing.Size(1131, 375);
      this.gridViewContainer.TabIndex = 13;
      // 
      // sampleNameDataGridViewTextBoxColumn
      // 
      this.sampleNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.sampleNameDataGridViewTextBoxColumn.DataPropertyName = "SampleName";
      dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
      this.sampleNameDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle10;
      this.sampleNameDataGridViewTextBoxColumn.HeaderText = "SampleName";
      this.sampleNameDataGridViewTextBoxColumn.Name = "sampleNameDataGridViewTextBoxColumn";
      this.sampleNameDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // sampleMethodDataGridViewTextBoxColumn
      // 
      this.sampleMethodDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.sampleMethodDataGridViewTextBoxColumn.DataPropertyName = "SampleMethod";
      dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
      this.sampleMethodDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle11;
      this.sampleMethodDataGridViewTextBoxColumn.HeaderText = "Sample Method";
      this.sampleMethodDataGridViewTextBoxColumn.Name = "sampleMethodDataGridViewTextBoxColumn";
      this.sampleMethodDataGridViewTextBoxColumn.ReadOnly = true;
      this.sampleMethodDataGridViewTextBoxColumn.Width = 110;
      // 
      // isLockedDataGridViewCheckBoxColumn
      // 
      this.isLockedDataGridViewCheckBoxColumn.DataPropertyName = "IsLockedImage";
      dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle5.NullValue = resources.GetObject("dataGridViewCellStyle5.NullValue");
      this.isLockedDataGridViewCheckBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
      this.isLockedDataGridViewCheckBoxColumn.HeaderText = "Locked";
      this.isLockedDataGridViewCheckBoxColumn.Name = "isLockedDataGridViewCheckBoxColumn";
      this.isLockedDataGridViewCheckBoxColumn.ReadOnly = true;
      this.isLockedDataGridViewCheckBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.isLockedDataGridViewCheckBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.isLockedDataGridViewCheckBoxColumn.Width = 45;
      // 
      // sampleSizeDataGridViewTextBoxColumn
      // 
      this.sampleSizeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.sampleSizeDataGridViewTextBoxColumn.DataPropertyName = "SampleSize";
      dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
      this.sampleSizeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle12;
      this.sampleSizeDataGridViewTextBoxColumn.HeaderText = "Size";
      this.sampleSizeDataGridViewTextBoxColumn.Name = "sampleSizeDataGridViewTextBoxColumn";
      this.sampleSizeDataGridViewTextBoxColumn.ReadOnly = true;
      this.sampleSizeDataGridViewTextBoxColumn.Width = 52;
      // 
      // dataSetNameDataGridViewTextBoxColumn
      // 
      this.dataSetNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.dataSetNameDataGridViewTextBoxColumn.DataPropertyName = "DatasetsAsString";
      this.dataSetNameDataGridViewTextBoxColumn.HeaderText = "DataSetName";
      this.dataSetNameDataGridViewTextBoxColumn.MinimumWidth = 40;
      this.dataSetNameDataGridViewTextBoxColumn.Name = "dataSetNameDataGridViewTextBoxColumn";
      this.dataSetNameDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // sampleBindingSource
      // 
      this.sampleBindingSource.DataSource = typeof(SelviTix.GeoData.RandomSampler.ViewModels.SampleDetailsViewObject);
      // 
      // ManageSamplesView
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(1131, 405);
      this.Controls.Add(this.gridViewContainer);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(600, 376);
      this.Name = "ManageSamplesView";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Manage Samples";
      this.Load += new System.EventHandler(this.LoadView);
      ((System.ComponentModel.ISupportInitialize) (this.samplesDataGridView)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel2.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.gridViewContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize) (this.sampleBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
