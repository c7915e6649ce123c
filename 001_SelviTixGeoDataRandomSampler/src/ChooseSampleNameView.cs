/*
 * Asks the user for a sample name in a modal dialog and accepts it only if the view model reports
 * it unique. With no layer names the bare name is checked, and with layer names every name_layer
 * combination must be unique. On success the trimmed name is stored and the form closes; otherwise
 * a message is shown and the dialog stays open.
 */
namespace SelviTix.GeoData.RandomSampler
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ESRI.ArcGIS.Framework;
    using ViewModels;

    public class ChooseSampleNameView : Form
    {
        private readonly IChooseSampleNameViewModel viewModel;
        private readonly UiUpdateHandler uiUpdateHandler;
        private readonly string[] layerNames = new string[0];

        private IContainer components;
        private Label label1;
        private TextBox sampleNameTextBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Layer names arrive as params, so calling with none gives an empty array and the
        /// bare-name check; view model errors are routed to the UI update handler.
        /// </summary>
        public ChooseSampleNameView(IApplication application, params string[] layerNames)
        {
            this.layerNames = layerNames;
            this.InitializeComponent();
            this.viewModel = new ChooseSampleNameViewModel(application);
            this.uiUpdateHandler = new UiUpdateHandler();
            this.viewModel.ErrorOccured += this.uiUpdateHandler.ViewModelErrorOccuredHandler;
        }

        /// <summary>
        /// Stays empty unless OK passes validation, so a cancelled dialog leaves the caller an
        /// empty name.
        /// </summary>
        private string selectedSampleName = string.Empty;
        public string SelectedSampleName
        {
            get
            {
                return selectedSampleName;
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(this.sampleNameTextBox.Text))
            {
                UiManager.ShowUiMessage("Sample name is required.");
                return;
            }

            var sampleNameToUse = this.sampleNameTextBox.Text.Trim();
            bool validSampleName = true;
            if (layerNames.Length == 0)
            {
                validSampleName = this.viewModel.IsSampleNameUnique(sampleNameToUse);
            }
            else
            {
                //need to test sample name for unique-ness using layer naming convention.
                foreach (var layerName in layerNames)
                {
                    // For name "S1" and layers "Roads" and "Parcels", this checks "S1_Roads" and
                    // then "S1_Parcels", stopping at the first clash.
                    validSampleName = this.viewModel.IsSampleNameUnique(sampleNameToUse + "_" + layerName);
                    if (!validSampleName)
                    {
                        break;
                    }
                }
            }

            if (validSampleName)
            {
                this.selectedSampleName = sampleNameToUse;
                this.Close();
            }
            else
            {
                UiManager.ShowUiMessage("Sample name is is not unique. Please enter a new one.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ChooseSampleNameView));
            this.label1 = new Label();
            this.sampleNameTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(76, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Sample Name:";
            // 
            // sampleNameTextBox
            // 
            this.sampleNameTextBox.Location = new Point(96, 13);
            this.sampleNameTextBox.Name = "sampleNameTextBox";
            this.sampleNameTextBox.Size = new Size(312, 20);
            this.sampleNameTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new Point(332, 49);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(251, 49);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ChooseSampleNameView
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(420, 79);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.sampleNameTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseSampleNameView";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sample Name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
