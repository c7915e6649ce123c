namespace SelviTix.GeoData.Sentry.Ui
{
    partial class GenerateWizardForm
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
            this.typePanel = new System.Windows.Forms.Panel();
            this.typeLabel = new System.Windows.Forms.Label();
            this.testTypeListBox = new System.Windows.Forms.ListBox();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.optionsTitleLabel = new System.Windows.Forms.Label();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.locatorColumnsLabel = new System.Windows.Forms.Label();
            this.locatorColumnsListBox = new System.Windows.Forms.ListBox();
            this.valueLabel = new System.Windows.Forms.Label();
            this.valueTextBox = new System.Windows.Forms.TextBox();
            this.browseTsvButton = new System.Windows.Forms.Button();
            this.allowNullsCheckBox = new System.Windows.Forms.CheckBox();
            this.nullChecksPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.checkNullCheckBox = new System.Windows.Forms.CheckBox();
            this.checkBlankCheckBox = new System.Windows.Forms.CheckBox();
            this.checkZeroCheckBox = new System.Windows.Forms.CheckBox();
            this.relationshipPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.relationshipValueComboBox = new System.Windows.Forms.ComboBox();
            this.relationshipDirectionComboBox = new System.Windows.Forms.ComboBox();
            this.useToleranceCheckBox = new System.Windows.Forms.CheckBox();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.errorLabel = new System.Windows.Forms.Label();
            this.typePanel.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.nullChecksPanel.SuspendLayout();
            this.relationshipPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // typePanel
            // 
            this.typePanel.Controls.Add(this.typeLabel);
            this.typePanel.Controls.Add(this.testTypeListBox);
            this.typePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.typePanel.Location = new System.Drawing.Point(0, 0);
            this.typePanel.Size = new System.Drawing.Size(520, 360);
            this.typePanel.TabIndex = 0;
            this.typePanel.Name = "typePanel";
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(12, 12);
            this.typeLabel.Size = new System.Drawing.Size(190, 13);
            this.typeLabel.TabIndex = 0;
            this.typeLabel.Text = "Choose the type of tests to generate:";
            this.typeLabel.Name = "typeLabel";
            // 
            // testTypeListBox
            // 
            this.testTypeListBox.Location = new System.Drawing.Point(15, 32);
            this.testTypeListBox.Size = new System.Drawing.Size(490, 316);
            this.testTypeListBox.TabIndex = 1;
            this.testTypeListBox.Name = "testTypeListBox";
            // 
            // optionsPanel
            // 
            this.optionsPanel.Controls.Add(this.optionsTitleLabel);
            this.optionsPanel.Controls.Add(this.columnsLabel);
            this.optionsPanel.Controls.Add(this.columnsListBox);
            this.optionsPanel.Controls.Add(this.locatorColumnsLabel);
            this.optionsPanel.Controls.Add(this.locatorColumnsListBox);
            this.optionsPanel.Controls.Add(this.valueLabel);
            this.optionsPanel.Controls.Add(this.valueTextBox);
            this.optionsPanel.Controls.Add(this.browseTsvButton);
            this.optionsPanel.Controls.Add(this.allowNullsCheckBox);
            this.optionsPanel.Controls.Add(this.nullChecksPanel);
            this.optionsPanel.Controls.Add(this.relationshipPanel);
            this.optionsPanel.Controls.Add(this.useToleranceCheckBox);
            this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel.Location = new System.Drawing.Point(0, 0);
            this.optionsPanel.Size = new System.Drawing.Size(520, 360);
            this.optionsPanel.TabIndex = 1;
            this.optionsPanel.Visible = false;
            this.optionsPanel.Name = "optionsPanel";
            // 
            // optionsTitleLabel
            // 
            this.optionsTitleLabel.AutoSize = true;
            this.optionsTitleLabel.Location = new System.Drawing.Point(12, 12);
            this.optionsTitleLabel.Size = new System.Drawing.Size(50, 13);
            this.optionsTitleLabel.TabIndex = 0;
            this.optionsTitleLabel.Name = "optionsTitleLabel";
            // 
            // columnsLabel
            // 
            this.columnsLabel.AutoSize = true;
            this.columnsLabel.Location = new System.Drawing.Point(12, 36);
            this.columnsLabel.Size = new System.Drawing.Size(95, 13);
            this.columnsLabel.TabIndex = 1;
            this.columnsLabel.Text = "Columns to test:";
            this.columnsLabel.Name = "columnsLabel";
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new System.Drawing.Point(130, 36);
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.columnsListBox.Size = new System.Drawing.Size(375, 95);
            this.columnsListBox.TabIndex = 2;
            this.columnsListBox.Name = "columnsListBox";
            // 
            // locatorColumnsLabel
            // 
            this.locatorColumnsLabel.AutoSize = true;
            this.locatorColumnsLabel.Location = new System.Drawing.Point(12, 140);
            this.locatorColumnsLabel.Size = new System.Drawing.Size(95, 13);
            this.locatorColumnsLabel.TabIndex = 3;
            this.locatorColumnsLabel.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.LocatorColumn;
            this.locatorColumnsLabel.Name = "locatorColumnsLabel";
            // 
            // locatorColumnsListBox
            // 
            this.locatorColumnsListBox.Location = new System.Drawing.Point(130, 140);
            this.locatorColumnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.locatorColumnsListBox.Size = new System.Drawing.Size(375, 95);
            this.locatorColumnsListBox.TabIndex = 4;
            this.locatorColumnsListBox.Name = "locatorColumnsListBox";
            // 
            // valueLabel
            // 
            this.valueLabel.AutoSize = true;
            this.valueLabel.Location = new System.Drawing.Point(12, 246);
            this.valueLabel.Size = new System.Drawing.Size(40, 13);
            this.valueLabel.TabIndex = 5;
            this.valueLabel.Name = "valueLabel";
            // 
            // valueTextBox
            // 
            this.valueTextBox.Location = new System.Drawing.Point(130, 243);
            this.valueTextBox.Size = new System.Drawing.Size(294, 20);
            this.valueTextBox.TabIndex = 6;
            this.valueTextBox.Name = "valueTextBox";
            // 
            // browseTsvButton
            // 
            this.browseTsvButton.Location = new System.Drawing.Point(430, 241);
            this.browseTsvButton.Size = new System.Drawing.Size(75, 23);
            this.browseTsvButton.TabIndex = 7;
            this.browseTsvButton.Text = "Browse...";
            this.browseTsvButton.UseVisualStyleBackColor = true;
            this.browseTsvButton.Click += new System.EventHandler(this.browseTsvButton_Click);
            this.browseTsvButton.Name = "browseTsvButton";
            // 
            // allowNullsCheckBox
            // 
            this.allowNullsCheckBox.AutoSize = true;
            this.allowNullsCheckBox.Location = new System.Drawing.Point(130, 272);
            this.allowNullsCheckBox.Size = new System.Drawing.Size(107, 17);
            this.allowNullsCheckBox.TabIndex = 8;
            this.allowNullsCheckBox.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.AllowNullCheckBoxText;
            this.allowNullsCheckBox.UseVisualStyleBackColor = true;
            this.allowNullsCheckBox.Name = "allowNullsCheckBox";
            // 
            // nullChecksPanel
            // 
            this.nullChecksPanel.Controls.Add(this.checkNullCheckBox);
            this.nullChecksPanel.Controls.Add(this.checkBlankCheckBox);
            this.nullChecksPanel.Controls.Add(this.checkZeroCheckBox);
            this.nullChecksPanel.Location = new System.Drawing.Point(130, 296);
            this.nullChecksPanel.Size = new System.Drawing.Size(375, 27);
            this.nullChecksPanel.TabIndex = 9;
            this.nullChecksPanel.Name = "nullChecksPanel";
            // 
            // checkNullCheckBox
            // 
            this.checkNullCheckBox.AutoSize = true;
            this.checkNullCheckBox.Checked = true;
            this.checkNullCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkNullCheckBox.TabIndex = 0;
            this.checkNullCheckBox.Text = "Null";
            this.checkNullCheckBox.UseVisualStyleBackColor = true;
            this.checkNullCheckBox.Name = "checkNullCheckBox";
            // 
            // checkBlankCheckBox
            // 
            this.checkBlankCheckBox.AutoSize = true;
            this.checkBlankCheckBox.TabIndex = 1;
            this.checkBlankCheckBox.Text = "Blank";
            this.checkBlankCheckBox.UseVisualStyleBackColor = true;
            this.checkBlankCheckBox.Name = "checkBlankCheckBox";
            // 
            // checkZeroCheckBox
            // 
            this.checkZeroCheckBox.AutoSize = true;
            this.checkZeroCheckBox.TabIndex = 2;
            this.checkZeroCheckBox.Text = "Zero";
            this.checkZeroCheckBox.UseVisualStyleBackColor = true;
            this.checkZeroCheckBox.Name = "checkZeroCheckBox";
            // 
            // relationshipPanel
            // 
            this.relationshipPanel.Controls.Add(this.relationshipValueComboBox);
            this.relationshipPanel.Controls.Add(this.relationshipDirectionComboBox);
            this.relationshipPanel.Location = new System.Drawing.Point(130, 296);
            this.relationshipPanel.Size = new System.Drawing.Size(375, 27);
            this.relationshipPanel.TabIndex = 10;
            this.relationshipPanel.Name = "relationshipPanel";
            // 
            // relationshipValueComboBox
            // 
            this.relationshipValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.relationshipValueComboBox.Size = new System.Drawing.Size(170, 21);
            this.relationshipValueComboBox.TabIndex = 0;
            this.relationshipValueComboBox.Name = "relationshipValueComboBox";
            // 
            // relationshipDirectionComboBox
            // 
            this.relationshipDirectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.relationshipDirectionComboBox.Size = new System.Drawing.Size(180, 21);
            this.relationshipDirectionComboBox.TabIndex = 1;
            this.relationshipDirectionComboBox.Name = "relationshipDirectionComboBox";
            // 
            // useToleranceCheckBox
            // 
            this.useToleranceCheckBox.AutoSize = true;
            this.useToleranceCheckBox.Location = new System.Drawing.Point(130, 300);
            this.useToleranceCheckBox.Size = new System.Drawing.Size(95, 17);
            this.useToleranceCheckBox.TabIndex = 11;
            this.useToleranceCheckBox.Text = "Use Tolerance";
            this.useToleranceCheckBox.UseVisualStyleBackColor = true;
            this.useToleranceCheckBox.Name = "useToleranceCheckBox";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.finishButton);
            this.buttonPanel.Controls.Add(this.nextButton);
            this.buttonPanel.Controls.Add(this.backButton);
            this.buttonPanel.Controls.Add(this.errorLabel);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonPanel.Location = new System.Drawing.Point(0, 360);
            this.buttonPanel.Size = new System.Drawing.Size(520, 34);
            this.buttonPanel.TabIndex = 2;
            this.buttonPanel.Name = "buttonPanel";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Name = "cancelButton";
            // 
            // finishButton
            // 
            this.finishButton.Size = new System.Drawing.Size(75, 23);
            this.finishButton.TabIndex = 2;
            this.finishButton.Text = "Finish";
            this.finishButton.UseVisualStyleBackColor = true;
            this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
            this.finishButton.Name = "finishButton";
            // 
            // nextButton
            // 
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = "Next >";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            this.nextButton.Name = "nextButton";
            // 
            // backButton
            // 
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "< Back";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            this.backButton.Name = "backButton";
            // 
            // errorLabel
            // 
            this.errorLabel.ForeColor = System.Drawing.Color.DarkRed;
            this.errorLabel.Size = new System.Drawing.Size(170, 23);
            this.errorLabel.TabIndex = 4;
            this.errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorLabel.Name = "errorLabel";
            // 
            // GenerateWizardForm
            // 
            this.AcceptButton = this.nextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(520, 394);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate Suite";
            this.Controls.Add(this.typePanel);
            this.Controls.Add(this.optionsPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "GenerateWizardForm";
            this.typePanel.ResumeLayout(false);
            this.typePanel.PerformLayout();
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.nullChecksPanel.ResumeLayout(false);
            this.nullChecksPanel.PerformLayout();
            this.relationshipPanel.ResumeLayout(false);
            this.relationshipPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel typePanel;
        private System.Windows.Forms.Label typeLabel;
        private System.Windows.Forms.ListBox testTypeListBox;
        private System.Windows.Forms.Panel optionsPanel;
        private System.Windows.Forms.Label optionsTitleLabel;
        private System.Windows.Forms.Label columnsLabel;
        private System.Windows.Forms.ListBox columnsListBox;
        private System.Windows.Forms.Label locatorColumnsLabel;
        private System.Windows.Forms.ListBox locatorColumnsListBox;
        private System.Windows.Forms.Label valueLabel;
        private System.Windows.Forms.TextBox valueTextBox;
        private System.Windows.Forms.Button browseTsvButton;
        private System.Windows.Forms.CheckBox allowNullsCheckBox;
        private System.Windows.Forms.FlowLayoutPanel nullChecksPanel;
        private System.Windows.Forms.CheckBox checkNullCheckBox;
        private System.Windows.Forms.CheckBox checkBlankCheckBox;
        private System.Windows.Forms.CheckBox checkZeroCheckBox;
        private System.Windows.Forms.FlowLayoutPanel relationshipPanel;
        private System.Windows.Forms.ComboBox relationshipValueComboBox;
        private System.Windows.Forms.ComboBox relationshipDirectionComboBox;
        private System.Windows.Forms.CheckBox useToleranceCheckBox;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Label errorLabel;
    }
}
