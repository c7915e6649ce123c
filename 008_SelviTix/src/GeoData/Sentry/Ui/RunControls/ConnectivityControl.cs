/*
 * Edits the settings of a connectivity test: a junction feature class with its columns and filter,
 * a set of checked line (edge) feature classes, a tolerance flag, and two grids of filters bound
 * to binding sources. InitializeControls stores the geodatabase and fills the drop-downs, and the
 * line-class change handler reads that stored geodatabase, so it depends on InitializeControls
 * having run. IsValid collects what is missing into requiredItems, and Data reads the controls
 * back into a UNConnectivityTestData. InitializeControlsWithOriginalData fills every control from
 * saved data and drops filters whose feature classes are not in the geodatabase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelviTix.Pro.GeoData.Sentry.Ui.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    /// <summary>
    /// GenericControl used for the Connectivity runs.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public partial class ConnectivityControl : RunControl
    {
        /// <summary>
        /// Set by InitializeControls; the line-class handler narrows its feature classes to the
        /// checked ones.
        /// </summary>
        private LhGeodatabase _gdb;

        #region properties

        public ConnectivityControl()
        {
            InitializeComponent();
            AddNewRowsThroughBinding(filterJunctionEdgeDataView);
            AddNewRowsThroughBinding(filterEdgeJunctionEdgeDataView);
        }

        /// <summary>
        /// Same setup as the parameterless constructor, after the base constructor has taken the
        /// data.
        /// </summary>
        public ConnectivityControl(TestData data) : base(data)
        {
            InitializeComponent();
            AddNewRowsThroughBinding(filterJunctionEdgeDataView);
            AddNewRowsThroughBinding(filterEdgeJunctionEdgeDataView);
        }
        public override TestData Data
        {
            get
            {
                // Expects a junction class to be selected, which IsValid checks; the selected item
                // is cast to LhFeatureClass and its Name is taken.
                var tableTestData = new TableTestData(
                    ((LhFeatureClass) junctionFeatureClassComboBox.SelectedItem).Name,
                    new string[0],
                    featureWhereClauseTextBox.Text.Trim(),
                    columnsListBox.SelectedItems.ToStringArray());

                
                // The checked line feature classes are joined into one comma-separated string of
                // names, and each name is trimmed. For example, "Mains, Services" gives ["Mains",
                // "Services"].
                var edgeFeatureClasses = string.Join(",", cboLineFeatureClasses.CheckedItems).Split(',').Select(w => w.Trim()).ToArray();
                var connectivityData = new UNConnectivityTestData(tableTestData, GetJunctionEdgeFilters(), GetEdgeJunctionEdgeFilters(), edgeFeatureClasses, chkTolerance.Checked);
                connectivityData.UseTolerance = chkTolerance.Checked;
                // Keeps the id of the data being edited, when there is one.
                if (OriginalData != null)
                    connectivityData.Id = OriginalData.Id;

                return connectivityData;

            }
        }

        private TerminalConnectivityFilter[] GetJunctionEdgeFilters()
        {
            // Copies the grid's bound list into a typed array. An empty grid gives an empty array,
            // and an item of another type makes ToArray throw.
            return (TerminalConnectivityFilter[])new ArrayList(((BindingSource)filterJunctionEdgeDataView.DataSource).List).ToArray(typeof(TerminalConnectivityFilter));
        }
        private ConnectivityFilterPair[] GetEdgeJunctionEdgeFilters()
        {
            return (ConnectivityFilterPair[])new ArrayList(((BindingSource)filterEdgeJunctionEdgeDataView.DataSource).List).ToArray(typeof(ConnectivityFilterPair));
        }

        public override bool IsValid
        {
            get
            {
                // Cleared on each read, so the list holds only what is missing right now.
                requiredItems.Clear();
                if (junctionFeatureClassComboBox.SelectedIndex == -1)
                    requiredItems.Add(@"Feature Classes");

                // A deferred query over the checked items, so it is evaluated again by Any and by
                // each Contains below.
                var lineFCs = cboLineFeatureClasses.CheckedItems.Cast<string>();
                if (!lineFCs.Any())
                    requiredItems.Add(@"Edge Feature Classes");

                // validate the junction edge filters
                var junctionEdgeFilters = ((BindingSource)filterJunctionEdgeDataView.DataSource).Cast<TerminalConnectivityFilter>();
                // Each junction-edge filter needs a table that is also checked as a line class.
                // For example, with only "Mains" checked, a filter on "Services" or with an empty
                // table adds this entry.
                if (junctionEdgeFilters.Where(w => string.IsNullOrEmpty(w.Table) || !lineFCs.Contains(w.Table)).Any())
                    requiredItems.Add(@"Junction Edge Feature Classes");

                // validate the edge junction edge filters
                var edgeEdgeFilters = ((BindingSource)filterEdgeJunctionEdgeDataView.DataSource).Cast<ConnectivityFilterPair>();
                // Both sides of each pair must name a checked line class; one empty or unchecked
                // side is enough to add the entry.
                if (edgeEdgeFilters.Where(w => string.IsNullOrEmpty(w.Filter1TableName) || !lineFCs.Contains(w.Filter1TableName) || string.IsNullOrEmpty(w.Filter2TableName) || !lineFCs.Contains(w.Filter2TableName)).Any())
                    requiredItems.Add(@"Edge Junction Edge Feature Classes");

                // Valid only when no check above added an entry.
                return requiredItems.Count == 0;
            }
        }
        
        #endregion

        readonly ArrayList requiredItems = new ArrayList();

        public override void InitializeControls(LhGeodatabase gdb)
        {
            _gdb = gdb;

            PopulateDropDowns(gdb);
        }

        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // The junction list offers Junction classes, and the line and filter lists offer Edge
            // classes.
            UiUtil.PopulateDropDown(junctionFeatureClassComboBox, gdb.FeatureClasses, LhNetworkType.Junction);

            UiUtil.PopulateDropDownText(cboLineFeatureClasses, gdb.FeatureClasses, false, LhNetworkType.Edge);

            // The three grid columns start with every edge class; the line-class handler later
            // narrows them to the checked ones.
            UiUtil.PopulateDataGridComboBox(featureClassColumn, gdb.FeatureClasses, LhNetworkType.Edge);
            UiUtil.PopulateDataGridComboBox(Filter1TableName, gdb.FeatureClasses, LhNetworkType.Edge);
            UiUtil.PopulateDataGridComboBox(Filter2TableName, gdb.FeatureClasses, LhNetworkType.Edge);
        }

        /// <summary>
        /// Refreshes the column list for the newly selected junction class.
        /// </summary>
        private void featureClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateFeatureColumns(columnsListBox, (LhFeatureClass)junctionFeatureClassComboBox.SelectedItem);
        }

        /// <summary>
        /// Calls InitializeControls first, so the drop-downs are filled before saved values are
        /// selected in them.
        /// </summary>
        public override void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
        {
            InitializeControls(gdb);

            featureWhereClauseTextBox.Text = OriginalData.TableOne.WhereClause;
            // If the saved junction class is no longer in the geodatabase, the combo stays
            // unselected and IsValid will report it.
            if (gdb.FeatureClasses.TryGetValue(OriginalData.TableOne.Name, out LhFeatureClass originalFc))
                junctionFeatureClassComboBox.SelectedItem = originalFc;
            foreach (var fc in ((UNConnectivityTestData)OriginalData).EdgeFeatureClasses)
            {
                this.cboLineFeatureClasses.CheckBoxItems[fc].Checked = true;
            }
            
            // Both the columns and the reference columns are selected in the one list box.
            var columns = OriginalData.TableOne.Columns.Union(OriginalData.TableOne.ReferenceColumns).ToArray();
            UiUtil.SelectItems(columnsListBox, columns);

            chkTolerance.Checked = ((UNConnectivityTestData)OriginalData).UseTolerance;

            // Filled unbound: Mono's grids move to the row for new records when a first item is added.
            filterJunctionEdgeDataView.DataSource = null;
            filterEdgeJunctionEdgeDataView.DataSource = null;

            foreach (var filter in ((UNConnectivityTestData)OriginalData).JunctionEdgeFilters)
            {
                // Filters on a feature class missing from the geodatabase are logged and left out;
                // the rest take the feature class's own Name before being added.
                if (gdb.FeatureClasses.ContainsKey(filter.Table))
                {
                    filter.Table = ((LhFeatureClass)gdb.FeatureClasses[filter.Table]).Name;
                    junctionEdgeFilterBindingSource.Add(filter);
                }
                else
                {
                    Logger.Info($@"ConnectivityControl.SetValues - Feature Class {filter.Table} does not exist for filter.");
                }
            }

            foreach (var filter in ((UNConnectivityTestData)OriginalData).EdgeEdgeFilters)
            {
                // A pair is kept only if both of its feature classes exist.
                if (gdb.FeatureClasses.ContainsKey(filter.Filter1TableName) && gdb.FeatureClasses.ContainsKey(filter.Filter2TableName))
                {
                    filter.Filter1TableName = ((LhFeatureClass)gdb.FeatureClasses[filter.Filter1TableName]).Name;
                    filter.Filter2TableName = ((LhFeatureClass)gdb.FeatureClasses[filter.Filter2TableName]).Name;
                    edgeJunctionEdgeFilterBindingSource.Add(filter);
                }
                else
                {
                    Logger.Info($@"ConnectivityControl.SetValues - Feature Class {filter.Filter1TableName} does not exist for filter.");
                }
            }
            // Binding again after filling shows all added filters at once.
            filterJunctionEdgeDataView.DataSource = junctionEdgeFilterBindingSource;
            filterEdgeJunctionEdgeDataView.DataSource = edgeJunctionEdgeFilterBindingSource;
        }

        #region DataGridView EventHandler

        /// <summary>
        /// Handling DataError stops the grid from showing its default error dialog; the error is
        /// logged and the event cancelled.
        /// </summary>
        private void DateErrorHandler(object sender, DataGridViewDataErrorEventArgs e)
        {
            Logger.Info("Invalid Feature Class value or column in Intersect data grid.");
            e.Cancel = true;
        }

        #endregion

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the choices of the three grid columns from the checked line classes only. For
        /// example, checking just "Mains" makes each column offer only Mains; cells already holding
        /// another class then raise DataError, which the handlers cancel.
        /// </summary>
        private void cboLineFeatureClasses_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedLineFeatures = cboLineFeatureClasses.CheckedItems.Cast<string>();
            // Keeps the geodatabase entries whose key matches a checked name.
            var featureClasses = _gdb.FeatureClasses.Where(w => selectedLineFeatures.Contains(w.Key)).ToList();
            var newDict = new LhStringKeyDictionary<LhFeatureClass>();
            featureClasses.ForEach(w => newDict.Add(w.Key, w.Value));
            UiUtil.PopulateDataGridComboBox(featureClassColumn, newDict, LhNetworkType.Edge);
            UiUtil.PopulateDataGridComboBox(Filter1TableName, newDict, LhNetworkType.Edge);
            UiUtil.PopulateDataGridComboBox(Filter2TableName, newDict, LhNetworkType.Edge);
        }

        /// <summary>
        /// Cancels grid errors for the pair grid without logging them.
        /// </summary>
        private void filterEdgeJunctionEdgeDataView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
