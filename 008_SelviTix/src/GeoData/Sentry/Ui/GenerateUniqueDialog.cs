using System;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui
{
    /// <summary>
    /// Chooses the columns whose values must be unique together, and the locator columns, for a
    /// generated unique values suite.
    /// </summary>
    public partial class GenerateUniqueDialog : Form
    {
        public GenerateUniqueDialog()
        {
            InitializeComponent();
            var columns = SessionManager.Instance.GeodatabaseManager.Db.AllColumns;
            Array.Sort(columns);
            uniqueColumnsListBox.PopulateDropDown(columns);
            locatorColumnsListBox.PopulateDropDown(columns);
        }

        /// <summary>
        /// The choice made; its DialogResult is OK only when the dialog was confirmed.
        /// </summary>
        public GenerateUniqueDialogResult Result =>
            new GenerateUniqueDialogResult(DialogResult, Selected(uniqueColumnsListBox), Selected(locatorColumnsListBox));

        private static LhColumn[] Selected(ListBox box)
        {
            return box.SelectedItems.Cast<LhListItem>().Select(item => (LhColumn)item.LhValue).ToArray();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (uniqueColumnsListBox.SelectedItems.Count == 0)
            {
                errorProvider.SetError(uniqueColumnsListBox, UiSettings.Default.ErrorSelectColumn);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
