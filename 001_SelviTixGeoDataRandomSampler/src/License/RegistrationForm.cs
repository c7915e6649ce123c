/*
 * A dialog where the user sees the registration id and types a license key. KeyManager fills
 * registrationTextBox, shows the dialog modally, and reads licenseTextBox only when ShowDialog
 * returns OK. The Ok and Cancel handlers set the result that ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelviTix.GeoData.RandomSampler.License
{
    public class RegistrationForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        public RegistrationForm()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationForm));
			this.registrationLabel = new System.Windows.Forms.Label();
			this.registrationTextBox = new System.Windows.Forms.TextBox();
			this.licenseLabel = new System.Windows.Forms.Label();
			this.licenseTextBox = new System.Windows.Forms.TextBox();
			this.instructionsLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// registrationLabel
			// 
			this.registrationLabel.AutoSize = true;
			this.registrationLabel.Location = new System.Drawing.Point(12, 38);
			this.registrationLabel.Name = "registrationLabel";
			this.registrationLabel.Size = new System.Drawing.Size(78, 13);
			this.registrationLabel.TabIndex = 0;
			this.registrationLabel.Text = "Registration Id:";
			// 
			// registrationTextBox
			// 
			this.registrationTextBox.Location = new System.Drawing.Point(110, 35);
			this.registrationTextBox.Name = "registrationTextBox";
			this.registrationTextBox.ReadOnly = true;
			this.registrationTextBox.Size = new System.Drawing.Size(220, 20);
			this.registrationTextBox.TabIndex = 1;
			// 
			// licenseLabel
			// 
			this.licenseLabel.AutoSize = true;
			this.licenseLabel.Location = new System.Drawing.Point(12, 69);
			this.licenseLabel.Name = "licenseLabel";
			this.licenseLabel.Size = new System.Drawing.Size(68, 13);
			this.licenseLabel.TabIndex = 2;
			this.licenseLabel.Text = "License Key:";
			// 
			// licenseTextBox
			// 
			this.licenseTextBox.Location = new System.Drawing.Point(110, 66);
			this.licenseTextBox.Name = "licenseTextBox";
			this.licenseTextBox.Size = new System.Drawing.Size(220, 20);
			this.licenseTextBox.TabIndex = 3;
			// 
			// instructionsLabel
			// 
			this.instructionsLabel.AutoSize = true;
			this.instructionsLabel.Location = new System.Drawing.Point(12, 9);
			this.instructionsLabel.Name = "instructionsLabel";
			this.instructionsLabel.Size = new System.Drawing.Size(244, 13);
			this.instructionsLabel.TabIndex = 4;
			this.instructionsLabel.Text = "Please enter a License Key to use this application.";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(172, 92);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = "Ok";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(255, 92);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// RegistrationForm
            // 
		        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		        ClientSize = new System.Drawing.Size(345, 126);
		        Controls.Add(cancelButton);
		        Controls.Add(okButton);
		        Controls.Add(instructionsLabel);
		        Controls.Add(licenseTextBox);
		        Controls.Add(licenseLabel);
		        Controls.Add(registrationTextBox);
		        Controls.Add(registrationLabel);
		        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		        Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
		        Name = "RegistrationForm";		        
		        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		        Text = Settings.Default.ProductName;
		        TopMost = true;
		        ResumeLayout(false);
		        PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Label registrationLabel;
		/// <summary>
		/// Public so KeyManager can fill it before showing the dialog; the user cannot edit it.
		/// </summary>
		public System.Windows.Forms.TextBox registrationTextBox;
		private System.Windows.Forms.Label licenseLabel;
		/// <summary>
		/// Public so KeyManager can read the typed key after the dialog returns OK.
		/// </summary>
		public System.Windows.Forms.TextBox licenseTextBox;
		private System.Windows.Forms.Label instructionsLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
