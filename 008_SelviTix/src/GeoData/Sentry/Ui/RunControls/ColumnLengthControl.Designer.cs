namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
	partial class ColumnLengthControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.connectivityFilterBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.lengthTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tablesComboBox = new System.Windows.Forms.ComboBox();
			this.columnToTestComboBox = new System.Windows.Forms.ComboBox();
			this.invalidDataErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.selectionLocatorListBox = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.allowNullChkBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.connectivityFilterBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.invalidDataErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// connectivityFilterBindingSource
			// 
			this.connectivityFilterBindingSource.DataSource = typeof(Data.Connectivity.ConnectivityFilter);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(94, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Length to Test For";
			// 
			// lengthTextBox
			// 
			this.lengthTextBox.Location = new System.Drawing.Point(106, 63);
			this.lengthTextBox.Name = "lengthTextBox";
			this.lengthTextBox.Size = new System.Drawing.Size(319, 20);
			this.lengthTextBox.TabIndex = 13;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 13);
			this.label2.TabIndex = 15;
			this.label2.Text = UiSettings.Default.ColumnToTest;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = UiSettings.Default.TableToTest;
			// 
			// tablesComboBox
			// 
			this.tablesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tablesComboBox.FormattingEnabled = true;
			this.tablesComboBox.Location = new System.Drawing.Point(106, 9);
			this.tablesComboBox.Name = "tablesComboBox";
			this.tablesComboBox.Size = new System.Drawing.Size(319, 21);
			this.tablesComboBox.TabIndex = 20;
			this.tablesComboBox.SelectedIndexChanged += new System.EventHandler(this.tableToTestSelectedIndexChanged);
			// 
			// columnToTestComboBox
			// 
			this.columnToTestComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.columnToTestComboBox.FormattingEnabled = true;
			this.columnToTestComboBox.Location = new System.Drawing.Point(106, 36);
			this.columnToTestComboBox.Name = "columnToTestComboBox";
			this.columnToTestComboBox.Size = new System.Drawing.Size(319, 21);
			this.columnToTestComboBox.TabIndex = 21;
			// 
			// invalidDataErrorProvider
			// 
			this.invalidDataErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.invalidDataErrorProvider.ContainerControl = this;
			// 
			// selectionLocatorListBox
			// 
			this.selectionLocatorListBox.FormattingEnabled = true;
			this.selectionLocatorListBox.Location = new System.Drawing.Point(106, 112);
			this.selectionLocatorListBox.Name = "selectionLocatorListBox";
			this.selectionLocatorListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.selectionLocatorListBox.Size = new System.Drawing.Size(319, 147);
			this.selectionLocatorListBox.TabIndex = 27;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(4, 112);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(86, 13);
			this.label4.TabIndex = 26;
			this.label4.Text = UiSettings.Default.LocatorColumn;
			// 
			// allowNullChkBox
			// 
			this.allowNullChkBox.AutoSize = true;
			this.allowNullChkBox.Location = new System.Drawing.Point(106, 89);
			this.allowNullChkBox.Name = "allowNullChkBox";
			this.allowNullChkBox.Size = new System.Drawing.Size(107, 17);
			this.allowNullChkBox.TabIndex = 28;
			this.allowNullChkBox.Text = UiSettings.Default.AllowNullCheckBoxText;
			this.allowNullChkBox.UseVisualStyleBackColor = true;
			// 
			// ColumnLengthControl
			// 
			this.AutoSize = true;
			this.Controls.Add(this.allowNullChkBox);
			this.Controls.Add(this.selectionLocatorListBox);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.columnToTestComboBox);
			this.Controls.Add(this.tablesComboBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lengthTextBox);
			this.Controls.Add(this.label3);
			this.Name = "ColumnLengthControl";
			this.Size = new System.Drawing.Size(542, 323);
			((System.ComponentModel.ISupportInitialize)(this.connectivityFilterBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.invalidDataErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox lengthTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.BindingSource connectivityFilterBindingSource;
		private System.Windows.Forms.ComboBox tablesComboBox;
		private System.Windows.Forms.ComboBox columnToTestComboBox;
		private System.Windows.Forms.ErrorProvider invalidDataErrorProvider;
		private System.Windows.Forms.ListBox selectionLocatorListBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox allowNullChkBox;
	}
}
