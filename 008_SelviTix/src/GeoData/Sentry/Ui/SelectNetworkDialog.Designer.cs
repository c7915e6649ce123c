namespace SelviTix.GeoData.Sentry.Ui
{
    partial class SelectNetworkDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox datasetComboBox;
        private System.Windows.Forms.Label lookInLabel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label lblDomainNetwork;
        private System.Windows.Forms.ComboBox domainNetworkComboBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectNetworkDialog));
            this.datasetComboBox = new System.Windows.Forms.ComboBox();
            this.lookInLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.lblDomainNetwork = new System.Windows.Forms.Label();
            this.domainNetworkComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // datasetComboBox
            // 
            this.datasetComboBox.FormattingEnabled = true;
            this.datasetComboBox.Location = new System.Drawing.Point(108, 12);
            this.datasetComboBox.Name = "datasetComboBox";
            this.datasetComboBox.Size = new System.Drawing.Size(254, 21);
            this.datasetComboBox.TabIndex = 0;
            this.datasetComboBox.SelectedIndexChanged += new System.EventHandler(this.datasetComboBox_SelectedIndexChanged);
            // 
            // lookInLabel
            // 
            this.lookInLabel.AutoSize = true;
            this.lookInLabel.Location = new System.Drawing.Point(4, 15);
            this.lookInLabel.Name = "lookInLabel";
            this.lookInLabel.Size = new System.Drawing.Size(78, 13);
            this.lookInLabel.TabIndex = 1;
            this.lookInLabel.Text = "Utility Network:";
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(287, 93);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(206, 93);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // lblDomainNetwork
            // 
            this.lblDomainNetwork.AutoSize = true;
            this.lblDomainNetwork.Location = new System.Drawing.Point(4, 52);
            this.lblDomainNetwork.Name = "lblDomainNetwork";
            this.lblDomainNetwork.Size = new System.Drawing.Size(89, 13);
            this.lblDomainNetwork.TabIndex = 8;
            this.lblDomainNetwork.Text = "Domain Network:";
            // 
            // domainNetworkComboBox
            // 
            this.domainNetworkComboBox.FormattingEnabled = true;
            this.domainNetworkComboBox.Location = new System.Drawing.Point(108, 49);
            this.domainNetworkComboBox.Name = "domainNetworkComboBox";
            this.domainNetworkComboBox.Size = new System.Drawing.Size(254, 21);
            this.domainNetworkComboBox.TabIndex = 7;
            this.domainNetworkComboBox.SelectedIndexChanged += new System.EventHandler(this.domainNetworkComboBox_SelectedIndexChanged);
            // 
            // SelectNetworkDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 128);
            this.Controls.Add(this.lblDomainNetwork);
            this.Controls.Add(this.domainNetworkComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.lookInLabel);
            this.Controls.Add(this.datasetComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelectNetworkDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Utility Network";
            this.Load += new System.EventHandler(this.SelectNetworkDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
