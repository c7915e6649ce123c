/*
 * Builds an About box whose text is composed when the form loads, from the assembly name and
 * version, the given description and three properties the caller sets. The logo is optional.
 */
namespace SelviTix.GeoData.RandomSampler.UI
{
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using License;

    /// <summary>
    /// About box: the assembly's name and version, the product description, the licence's product type, and the
    /// extension and active view it was opened from. A logo is shown when one is given.
    /// </summary>
    public class SelviTixAboutForm : Form
    {
        private readonly Assembly assembly;
        private readonly string description;

        private PictureBox logoPictureBox;
        private Label aboutLabel;
        private Button okButton;

        public SelviTixAboutForm(Assembly assembly, Image logo, string description)
        {
            this.assembly = assembly;
            this.description = description;
            this.InitializeComponent();
            this.logoPictureBox.Image = logo;
            // Without a logo the picture box is hidden so the docked label takes its width.
            this.logoPictureBox.Visible = logo != null;
        }

        /// <summary>
        /// ProductType, CurrentExtension and ActiveViewName must be set before the form is shown,
        /// as OnLoad reads them once.
        /// </summary>
        public ProductType ProductType { get; set; }

        public string CurrentExtension { get; set; }

        public string ActiveViewName { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            var name = this.assembly.GetName();
            this.Text = "About " + name.Name;
            // One line per item, separated by CRLF; an unset extension or view shows as an empty
            // value.
            this.aboutLabel.Text = name.Name + " " + name.Version + "\r\n" + this.description + "\r\n"
                                   + "Product type: " + this.ProductType + "\r\n"
                                   + "Extension: " + this.CurrentExtension + "\r\n"
                                   + "Active view: " + this.ActiveViewName;
            base.OnLoad(e);
        }

        private void InitializeComponent()
        {
            this.logoPictureBox = new PictureBox();
            this.aboutLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Dock = DockStyle.Left;
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new Size(64, 160);
            this.logoPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // aboutLabel
            // 
            this.aboutLabel.Dock = DockStyle.Fill;
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Padding = new Padding(12);
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Dock = DockStyle.Bottom;
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // SelviTixAboutForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(420, 190);
            this.Controls.Add(this.aboutLabel);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelviTixAboutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
