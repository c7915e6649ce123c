namespace SelviTix.GeoData.Sentry.Ui
{
    partial class SuitePropertiesForm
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
            this.components = new System.ComponentModel.Container();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.testsLabel = new System.Windows.Forms.Label();
            this.testsGrid = new System.Windows.Forms.DataGridView();
            this.testTypeComboBox = new System.Windows.Forms.ComboBox();
            this.addTestButton = new System.Windows.Forms.Button();
            this.editTestButton = new System.Windows.Forms.Button();
            this.copyTestButton = new System.Windows.Forms.Button();
            this.removeTestButton = new System.Windows.Forms.Button();
            this.lastModifiedLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.testsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 15);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(38, 13);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameTextBox.Location = new System.Drawing.Point(90, 12);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(540, 20);
            this.nameTextBox.TabIndex = 1;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(12, 41);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(63, 13);
            this.descriptionLabel.TabIndex = 2;
            this.descriptionLabel.Text = "Description:";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionTextBox.Location = new System.Drawing.Point(90, 38);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(540, 40);
            this.descriptionTextBox.TabIndex = 3;
            // 
            // testsLabel
            // 
            this.testsLabel.AutoSize = true;
            this.testsLabel.Location = new System.Drawing.Point(12, 89);
            this.testsLabel.Name = "testsLabel";
            this.testsLabel.Size = new System.Drawing.Size(36, 13);
            this.testsLabel.TabIndex = 4;
            this.testsLabel.Text = "Tests:";
            // 
            // testsGrid
            // 
            this.testsGrid.AllowUserToAddRows = false;
            this.testsGrid.AllowUserToDeleteRows = false;
            this.testsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.testsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.testsGrid.Location = new System.Drawing.Point(15, 105);
            this.testsGrid.Name = "testsGrid";
            this.testsGrid.ReadOnly = true;
            this.testsGrid.RowHeadersVisible = false;
            this.testsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.testsGrid.Size = new System.Drawing.Size(615, 250);
            this.testsGrid.TabIndex = 5;
            this.testsGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.editTestButton_Click);
            // 
            // testTypeComboBox
            // 
            this.testTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.testTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.testTypeComboBox.Location = new System.Drawing.Point(15, 363);
            this.testTypeComboBox.Name = "testTypeComboBox";
            this.testTypeComboBox.Size = new System.Drawing.Size(180, 21);
            this.testTypeComboBox.TabIndex = 6;
            // 
            // addTestButton
            // 
            this.addTestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addTestButton.Location = new System.Drawing.Point(201, 362);
            this.addTestButton.Name = "addTestButton";
            this.addTestButton.Size = new System.Drawing.Size(75, 23);
            this.addTestButton.TabIndex = 7;
            this.addTestButton.Text = "Add...";
            this.addTestButton.UseVisualStyleBackColor = true;
            this.addTestButton.Click += new System.EventHandler(this.addTestButton_Click);
            // 
            // editTestButton
            // 
            this.editTestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.editTestButton.Location = new System.Drawing.Point(282, 362);
            this.editTestButton.Name = "editTestButton";
            this.editTestButton.Size = new System.Drawing.Size(75, 23);
            this.editTestButton.TabIndex = 8;
            this.editTestButton.Text = "Edit...";
            this.editTestButton.UseVisualStyleBackColor = true;
            this.editTestButton.Click += new System.EventHandler(this.editTestButton_Click);
            // 
            // copyTestButton
            // 
            this.copyTestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.copyTestButton.Location = new System.Drawing.Point(363, 362);
            this.copyTestButton.Name = "copyTestButton";
            this.copyTestButton.Size = new System.Drawing.Size(75, 23);
            this.copyTestButton.TabIndex = 9;
            this.copyTestButton.Text = "Copy";
            this.copyTestButton.UseVisualStyleBackColor = true;
            this.copyTestButton.Click += new System.EventHandler(this.copyTestButton_Click);
            // 
            // removeTestButton
            // 
            this.removeTestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.removeTestButton.Location = new System.Drawing.Point(444, 362);
            this.removeTestButton.Name = "removeTestButton";
            this.removeTestButton.Size = new System.Drawing.Size(75, 23);
            this.removeTestButton.TabIndex = 10;
            this.removeTestButton.Text = "Remove";
            this.removeTestButton.UseVisualStyleBackColor = true;
            this.removeTestButton.Click += new System.EventHandler(this.removeTestButton_Click);
            // 
            // lastModifiedLabel
            // 
            this.lastModifiedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lastModifiedLabel.AutoSize = true;
            this.lastModifiedLabel.Location = new System.Drawing.Point(12, 400);
            this.lastModifiedLabel.Name = "lastModifiedLabel";
            this.lastModifiedLabel.Size = new System.Drawing.Size(73, 13);
            this.lastModifiedLabel.TabIndex = 11;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(474, 395);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 12;
            this.okButton.Text = "Save";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(555, 395);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "Close";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // SuitePropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(645, 430);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.testsLabel);
            this.Controls.Add(this.testsGrid);
            this.Controls.Add(this.testTypeComboBox);
            this.Controls.Add(this.addTestButton);
            this.Controls.Add(this.editTestButton);
            this.Controls.Add(this.copyTestButton);
            this.Controls.Add(this.removeTestButton);
            this.Controls.Add(this.lastModifiedLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.Name = "SuitePropertiesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Suite Properties";
            ((System.ComponentModel.ISupportInitialize)(this.testsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox descriptionTextBox;
        private System.Windows.Forms.Label testsLabel;
        private System.Windows.Forms.DataGridView testsGrid;
        private System.Windows.Forms.ComboBox testTypeComboBox;
        private System.Windows.Forms.Button addTestButton;
        private System.Windows.Forms.Button editTestButton;
        private System.Windows.Forms.Button copyTestButton;
        private System.Windows.Forms.Button removeTestButton;
        private System.Windows.Forms.Label lastModifiedLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
