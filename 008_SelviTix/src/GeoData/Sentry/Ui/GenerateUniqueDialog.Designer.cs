namespace SelviTix.GeoData.Sentry.Ui
{
    partial class GenerateUniqueDialog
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
            this.uniqueColumnsLabel = new System.Windows.Forms.Label();
            this.uniqueColumnsListBox = new System.Windows.Forms.ListBox();
            this.locatorColumnsLabel = new System.Windows.Forms.Label();
            this.locatorColumnsListBox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // uniqueColumnsLabel
            // 
            this.uniqueColumnsLabel.AutoSize = true;
            this.uniqueColumnsLabel.Location = new System.Drawing.Point(12, 12);
            this.uniqueColumnsLabel.Size = new System.Drawing.Size(150, 13);
            this.uniqueColumnsLabel.TabIndex = 0;
            this.uniqueColumnsLabel.Text = "Columns unique together:";
            this.uniqueColumnsLabel.Name = "uniqueColumnsLabel";
            // 
            // uniqueColumnsListBox
            // 
            this.uniqueColumnsListBox.Location = new System.Drawing.Point(15, 30);
            this.uniqueColumnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.uniqueColumnsListBox.Size = new System.Drawing.Size(220, 238);
            this.uniqueColumnsListBox.TabIndex = 1;
            this.uniqueColumnsListBox.Name = "uniqueColumnsListBox";
            // 
            // locatorColumnsLabel
            // 
            this.locatorColumnsLabel.AutoSize = true;
            this.locatorColumnsLabel.Location = new System.Drawing.Point(250, 12);
            this.locatorColumnsLabel.Size = new System.Drawing.Size(95, 13);
            this.locatorColumnsLabel.TabIndex = 2;
            this.locatorColumnsLabel.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.LocatorColumn;
            this.locatorColumnsLabel.Name = "locatorColumnsLabel";
            // 
            // locatorColumnsListBox
            // 
            this.locatorColumnsListBox.Location = new System.Drawing.Point(253, 30);
            this.locatorColumnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.locatorColumnsListBox.Size = new System.Drawing.Size(220, 238);
            this.locatorColumnsListBox.TabIndex = 3;
            this.locatorColumnsListBox.Name = "locatorColumnsListBox";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(317, 280);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.okButton.Name = "okButton";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(398, 280);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Name = "cancelButton";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // GenerateUniqueDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(488, 315);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unique Values";
            this.Controls.Add(this.uniqueColumnsLabel);
            this.Controls.Add(this.uniqueColumnsListBox);
            this.Controls.Add(this.locatorColumnsLabel);
            this.Controls.Add(this.locatorColumnsListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "GenerateUniqueDialog";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label uniqueColumnsLabel;
        private System.Windows.Forms.ListBox uniqueColumnsListBox;
        private System.Windows.Forms.Label locatorColumnsLabel;
        private System.Windows.Forms.ListBox locatorColumnsListBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
