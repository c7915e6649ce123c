/*
 * Lets the user pick a utility network from the session's geodatabase and then one of its domain
 * networks, exposing both once the dialog closes with OK. On load it reads every utility network
 * definition, keeps those whose owner matches the database owner, and binds their unqualified
 * names to the dataset combo. Choosing a network looks up its definition by combo position and
 * fills the domain combo. Each domain change records the chosen name.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace SelviTix.GeoData.Sentry.Ui
{
    public partial class SelectNetworkDialog : Form
    {
        private IReadOnlyList<UtilityNetworkDefinition> allUNs;
        private UtilityNetworkDefinition selectedUtilityNetwork;
        /// <summary>
        /// Holds the listed definitions in the same order as the names bound to the dataset combo,
        /// so a combo index is also an index here.
        /// </summary>
        private List<UtilityNetworkDefinition> listedUNs = new List<UtilityNetworkDefinition>();
        private string selectedDomainNetwork;

        public SelectNetworkDialog(bool useTolerance = false)
        {
            this.InitializeComponent();
        }

        private void SelectNetworkDialog_Load(object sender, EventArgs e)
        {
            var gdb = SessionManager.Instance.GeodatabaseManager.Db.Workspace;
            string owner = String.Empty;

            try
            {
                // If reading the owner throws, owner stays empty rather than null, so the filter
                // below does not list every network.
                owner = SessionManager.Instance.GeodatabaseManager.Db.DbOwner;
            }
            catch { }

            allUNs = gdb.GetDefinitions<UtilityNetworkDefinition>();
            if (allUNs.Count == 0)
            {
                MessageBox.Show("No Utility Networks found in this database");
                this.Close();
            }

            List<string> unNames = new List<string>();

            foreach (UtilityNetworkDefinition un in allUNs)
            {
                string un_owner;
                string un_name = Utils.UnqualifyName(gdb, un.GetName(), out un_owner);

                // The comparison ignores case by upper-casing both sides; a null owner lists every
                // network.
                if (owner == null || owner.ToUpper() == un_owner.ToUpper())
                {
                    unNames.Add(un_name);
                    listedUNs.Add(un);
                }
            }

            // Binding normally selects the first name, which runs
            // datasetComboBox_SelectedIndexChanged and fills the domain combo.
            this.datasetComboBox.DataSource = unNames;
        }

        private void datasetComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> domainNets = new List<string>();

            int selectedIndex = (sender as ComboBox).SelectedIndex;

            foreach (UtilityNetworkDefinition un in allUNs)
            {
                // The combo lists the networks in the order of listedUNs, so the network is
                // matched by its position in that list.
                if (selectedIndex >= 0 && selectedIndex < listedUNs.Count && un == listedUNs[selectedIndex])
                {
                    selectedUtilityNetwork = un;
                    domainNets.AddRange(selectedUtilityNetwork.GetDomainNetworks().Select(w => w.Name));
                    break;
                }
            }

            this.domainNetworkComboBox.DataSource = domainNets;
            // Prefers the second domain network when there is more than one: with A, B and C, B is
            // selected; with only A, A is.
            this.domainNetworkComboBox.SelectedIndex = domainNets.Count > 1 ? 1 : 0;
        }

        private void networkListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The combos' Text is checked, so an empty display text on either one counts as no
            // selection.
            if (this.datasetComboBox.Text == string.Empty || this.domainNetworkComboBox.Text == string.Empty)
            {
                MessageBox.Show("A Utility Network and Domain Network must be selected to continue", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Callers read SelectedUtilityNetwork and SelectedDomainNetworkName only after this
            // result.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Gets the selected Utility Network
        /// </summary>
        public UtilityNetworkDefinition SelectedUtilityNetwork
        {
            get { return this.selectedUtilityNetwork; }
        }

        /// <summary>
        /// Stays null until the domain combo first changes its selection.
        /// </summary>
        public string SelectedDomainNetworkName
        {
            get { return this.selectedDomainNetwork; }
        }

        private void domainNetworkComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.selectedDomainNetwork = this.domainNetworkComboBox.Text;
        }
    }
}
