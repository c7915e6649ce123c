/*
 * Shows the common fields of the given samples' datasets in a checked list; the caller calls Show,
 * reads SelectedFields after it returns, and the view model fills the list through
 * LoadFieldsCompleted.
 */
namespace SelviTix.GeoData.RandomSampler
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Framework;
    using Domain;
    using ViewModels;

    /// <summary>
    /// Modal dialog that lists the fields the datasets of the given samples have in common and lets
    /// the user tick the ones to add to an export.
    /// </summary>
    public class SelectFieldsView : Form, ISelectFieldsView
    {
        private readonly SampleDetails[] samples;
        private readonly View<ISelectFieldsViewModel> view;

        private CheckedListBox fieldsListBox;
        private Button okButton;
        private Button cancelButton;

        public SelectFieldsView(SampleDetails[] samples, IApplication application)
        {
            this.samples = samples;
            this.InitializeComponent();
            var map = ((IMxDocument)application.Document).FocusMap;
            // The view model works on the document's focus map.
            this.view = new View<ISelectFieldsViewModel>(this, new SelectFieldsViewModel(map, application));
            this.view.ViewModel.LoadFieldsCompleted += this.FieldsLoadedHandler;
        }

        public string[] SelectedFields
        {
            // Only ticked items count, in list order; it is empty when the user ticks nothing.
            get { return this.fieldsListBox.CheckedItems.Cast<string>().ToArray(); }
        }

        public DialogResult Show(Form parent)
        {
            // Loading is asked for before ShowDialog starts the modal loop; the OK and Cancel
            // buttons set the returned DialogResult.
            this.view.ViewModel.LoadFields(this.samples);
            return this.ShowDialog(parent);
        }

        private void FieldsLoadedHandler(object sender, EventArgs<string[]> e)
        {
            this.fieldsListBox.Items.AddRange(e.Data);
        }

        private void InitializeComponent()
        {
            this.fieldsListBox = new CheckedListBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // fieldsListBox
            // 
            this.fieldsListBox.CheckOnClick = true;
            this.fieldsListBox.Location = new Point(12, 12);
            this.fieldsListBox.Name = "fieldsListBox";
            this.fieldsListBox.Size = new Size(260, 214);
            this.fieldsListBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(116, 236);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(197, 236);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // SelectFieldsView
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(284, 271);
            this.Controls.Add(this.fieldsListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectFieldsView";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Fields";
            this.ResumeLayout(false);
        }
    }
}
