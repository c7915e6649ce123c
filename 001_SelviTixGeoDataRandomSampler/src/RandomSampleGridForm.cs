using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Framework;
using SelviTix.Desktop.Map.Util;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.GeoData.RandomSampler.UserControls;
using SelviTix.GeoData.RandomSampler.ViewModels;

namespace SelviTix.GeoData.RandomSampler
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F4D7DE66-51AC-4BF4-A77F-150482E5B0D6")]
    [ProgId("SelviTix.GeoData.RandomSampler.RandomSampleGridForm")]
    public class RandomSampleGridForm : Form, IDockableWindowDef
    {
        private IApplication application;
        private string currentSampleName;
        private IIdentifyDialog2 identifyDialog;
        private readonly View<IRandomSampleGridViewModel> view;

        private EsriMap esriMap;
        private bool isDataSetDirty;
        private bool isLoading;
        private int rowIndex;
        private bool errorsCollapsed;
        private bool isSorting;
        private string commentBeforeEnter = string.Empty;

        public RandomSampleGridForm()
        {
            InitializeComponent();

            view = new View<IRandomSampleGridViewModel>(this);

            objectIdColumn.HeaderText = Settings.Default.ObjectIdHeader;
            visitedColumn.HeaderText = Settings.Default.VisitedHeader;
            commentsColumn.HeaderText = Settings.Default.CommentsHeader;
            furtherActionColumn.HeaderText = Settings.Default.FurtherActionHeader;
            userIdColumn.HeaderText = Settings.Default.UserIdHeader;
            lastEditedDateColumn.HeaderText = Settings.Default.DateHeader;
            ErrorsCountColumn.HeaderText = Settings.Default.ErrorsCountHeader;
            DatasetNameColumn.HeaderText = Settings.Default.DataSetNameHeader;
            customColumn.HeaderText = Settings.Default.UniqueIdentifierHeader;
            CustomColumnNameColumn.HeaderText = Settings.Default.UniqueIdentifierNameHeader;

            var filterItems = new[]
                                  {
                                      new UiItem<string>("All", ""),
                                      new UiItem<string>(
                                          "Not Visited",
                                          visitedColumn.DataPropertyName + "='false'"),
                                      new UiItem<string>(
                                          "Visited",
                                          visitedColumn.DataPropertyName + "='true'"),
                                      new UiItem<string>(
                                          "Errors",
                                          ErrorsCountColumn.DataPropertyName + ">0"),
                                      new UiItem<string>(
                                          "Errors and Not Visited",
                                          ErrorsCountColumn.DataPropertyName + ">0" + " AND " +
                                          visitedColumn.DataPropertyName + "='false'"),
                                      new UiItem<string>(
                                          "Further Action",
                                          furtherActionColumn.DataPropertyName + "='true'"),
                                  };

            filterComboBox.DisplayMember = "Description";
            filterComboBox.DataSource = filterItems;

            visitedLabel.Text = string.Empty;
            errorsLabel.Text = string.Empty;

            HideErrors(true);

            sampleErrorsView.ErrorsLoadCompleted += SampleErrorsLoadCompletedHandler;

            sampleErrorsView.ErrorsUpdated += ErrorsUpdatedHandler;
        }

        public void LoadSample(int sampleId)
        {
            //if this is the first time then the view model will be null
            //there is no simple way to check if a view mode is active
            if (view.ViewModel == null)
            {
                esriMap = new EsriMap(((IMxDocument)application.Document).FocusMap);
                view.ViewModel = new RandomSampleGridViewModel(application);
                view.ViewModel.LoadSampleDone += LoadSampleDoneHandler;
                view.ViewModel.LoadErrorsDone += LoadErrorsDoneHandler;
                view.ViewModel.SaveSampleDone += SaveSampleDoneHandler;
            }

            ShowSaveOption();

            showErrorsButton.Enabled = false;

            //hide the errors from the previous sample
            //create the new one to clear all previous error controls
            HideErrors(true);

            view.ViewModel.LoadSample(sampleId);
        }

        private void ShowSaveOption()
        {
            if (isDataSetDirty)
            {
                const string MessageCaption = "Save Sample";
                var dialogResults = MessageBox.Show(
                    this,
                    "Changes have been made to the sample. Do want to save the changes?",
                    MessageCaption,
                    MessageBoxButtons.YesNo);

                if (dialogResults == DialogResult.Yes)
                {
                    SaveSample();
                }
            }
        }

        private void LoadSampleDoneHandler(object sender, EventArgs<Sample> e)
        {
            //isLoading is done inside the cell events to
            //determine what should and shouldn't be updated
            //after a sample has loaded and before a user has made any changes
            isDataSetDirty = false;

            isLoading = true;
            var sample = e.Data;

            UpdateSampleDataSet(sample);

            var editingAllowed = false;

            if (sample.Details.IsLocked
                &&
                (sample.Details.LastEditUserId == Environment.UserName))
            {
                editingAllowed = true;
            }

            if (!editingAllowed)
            {
                saveButton.Enabled = false;
                sampleGridView.ReadOnly = true;

                var message =
                    String.Format(
                        "Sample locked by user {0}. Unable to save sample until unlocked by user.",
                        sample.Details.LastEditUserId);
                view.UpdateStatus(new UiUpdateMessage(message));
            }
            else
            {
                saveButton.Enabled = true;
                sampleGridView.ReadOnly = false;
            }

            filterComboBox.Enabled = true;
            viewAttributesButton.Enabled = true;
            selectFeatureButton.Enabled = true;
            syncButton.Enabled = true;

            isLoading = false;

            //highlight the first item in the grid but don't set it as the selected item
            //if the select event is used to draw the highlight then the selected items
            //will be overwritten by the first highlighted items as they are created
            if (sampleGridView.Rows.Count > 0)
            {
                SelectRow(0);
            }
        }

        private void SaveSampleDoneHandler(object sender, EventArgs<Sample> e)
        {
            isDataSetDirty = false;
        }

        private void UpdateSampleDataSet(Sample sample)
        {
            //don't load a dataset if it's already been loaded
            if (currentSampleName != sample.Details.SampleName)
            {
                sampleBindingSource.Sort = null;
                sampleBindingSource.DataMember = null;
                CurrentSampleDataTable = null;

                currentSampleName = sample.Details.SampleName;
                sampleNameLabel.Text = currentSampleName;
                sampleBindingSource.DataMember = currentSampleName;
                CurrentSampleDataTable = sample.SampleRowsAsTable;
                // Mono's DataGridView binds its columns to the table's fields only when its own data source is set.
                sampleGridView.DataSource = null;
                sampleGridView.DataSource = sampleBindingSource;

                //sort the set so as if the user selects an item from the grid
                //(view attributes) then is goes to the feature
                //that they intend to see, not the order is which the records
                //are loaded from the data source
                sampleBindingSource.Sort =
                    DatasetNameColumn.DataPropertyName + "," +
                    objectIdColumn.DataPropertyName + " ASC";

                //reset the filter selection
                filterComboBox.SelectedIndex = 0;

                UpdateSizeLables(sample.Details);
            }
        }

        private void UpdateSizeLables(SampleDetails sample)
        {
            totalRejectionSizeLabel.Text = sample.SampleSize.ToString();
            totalSampleSizeLabel.Text = sample.RejectionSize.ToString();
        }

        #region IDockableWindowDef Members

        /// <summary>
        /// \sa ESRI.ArcGIS.Framework.IDockableWindowDef.Name
        /// </summary>
        string IDockableWindowDef.Name
        {
            get { return Name; }
        }

        /// <summary>
        /// \sa ESRI.ArcGIS.Framework.IDockableWindowDef.Caption
        /// </summary>
        public string Caption
        {
            get { return "Random Sample"; }
        }

        /// <summary>
        /// \sa ESRI.ArcGIS.Framework.IDockableWindowDef.ChildHWND
        /// </summary>
        public int ChildHWND
        {
            get { return Handle.ToInt32(); }
        }

        /// <summary>
        /// \sa ESRI.ArcGIS.Framework.IDockableWindowDef.OnCreate
        /// </summary>
        public void OnCreate(object hook)
        {
            try
            {
                application = hook as IApplication;
            }
            catch (Exception ex)
            {
                view.UpdateStatus(new UiUpdateMessage("Error occured in OnCreate when creating " + Name + ". Message: " + ex.Message));
            }
        }

        /// <summary>
        /// \sa ESRI.ArcGIS.Framework.IDockableWindowDef.OnDestroy
        /// </summary>
        //the Desktop framework doesn't call destroy if the app is exited while the window is open
        public void OnDestroy()
        {
            ShowSaveOption();
            if (view != null && view.ViewModel != null)
            {
                view.ViewModel.UnLoadSample();
            }
            application = null;
        }

        /// <summary>
        /// \sa ESRI.ArcGIS.Framework.IDockableWindowDef.UserData
        /// </summary>
        public object UserData
        {
            get { return this; }
        }

        #endregion

        /// <summary>
        /// ArcGIS COM Category Registrar generated method - do not edit.
        /// </summary>
        /// <param name="regKey">Registry key.</param>
        /// <remarks>Required method for ArcGIS COM Category Registrar support.</remarks>
        [ComRegisterFunction]
        [ComVisible(false)]
        static void Reg(string regKey)
        {
            MxDockableWindows.Register(regKey);
        }

        /// <summary>
        /// ArcGIS COM Category Unregistrar generated method - do not edit.
        /// </summary>
        /// <param name="regKey">Registry key.</param>
        /// <remarks>Required method for ArcGIS COM Category Registrar support.</remarks>
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void Unreg(string regKey)
        {
            MxDockableWindows.Unregister(regKey);
        }

        private void SaveButtonClickHandler(object sender, EventArgs e)
        {
            SaveSample();
        }

        private void SaveSample()
        {
            view.ViewModel.SaveSample(CurrentSampleDataTable);
            view.ViewModel.SaveSampleErrors(sampleErrorsView.SampleErrors);
        }

        //update both field at the same time as 
        //it's ok and will be more efficient then 
        //updating seperately

        private void UpdateRunningTotals()
        {
            UpdateVisitedCount();
            UpdateErrorsCount();
        }

        private void UpdateErrorsCount()
        {
            errorsLabel.Text = sampleErrorsView.ErrorsCount.ToString();
        }

        private void UpdateVisitedCount()
        {
            var visitedCount = 0;

            foreach (DataGridViewRow row in sampleGridView.Rows)
            {
                var visited = (bool)row.Cells[visitedColumn.Index].Value;

                if (visited)
                {
                    visitedCount++;
                }
            }

            visitedLabel.Text = visitedCount.ToString();
        }

        //should never by null because the bindingSource is set at load
        //cache access to a property
        private DataTable CurrentSampleDataTable
        {
            get { return (DataTable)sampleBindingSource.DataSource; }
            set { sampleBindingSource.DataSource = value; }
        }

        private void ZoomToHighlight(int objectId, string datasetName)
        {
            try
            {
                esriMap.PanToFeature(new EsriMap.MapFeature{ DatasetName = datasetName, FeatureOid = objectId });
            }
            catch (Exception exception)
            {
                view.UpdateStatus(new UiUpdateMessage("Error occured when trying to zoom to oid for DataSet " + datasetName, exception));
            }
        }

        private void ViewAttributesButtonClickHandler(object sender, EventArgs e)
        {
            ShowAttributesWindow();
        }

        private void ShowAttributesWindow()
        {
            try
            {
                if (identifyDialog == null)
                {
                    identifyDialog = new IdentifyDialogClass();
                }
                identifyDialog.BasicMap = esriMap.Map;
                identifyDialog.Display = ((IActiveView)esriMap.Map).ScreenDisplay;
                identifyDialog.ClearLayers();

                if (sampleGridView.CurrentRow != null)
                {
                    var row = (DataRowView)sampleGridView.CurrentRow.DataBoundItem;
                    var objectId = (int)row.Row["ObjectId"];
                    var datasetName = (string)row.Row["DatasetName"];
                    var layer = MapUtil.FindFeatureLayerByDatasetName(esriMap.Map, datasetName);

                    identifyDialog.AddLayerIdentifyOID(layer, objectId);
                }

                identifyDialog.HideContextMenu = false;
                identifyDialog.HideLayersComboBox = true;

                identifyDialog.Show();
            }
            catch (Exception ex)
            {
                view.UpdateStatus(
                    new UiUpdateMessage(
                        "Unable to View Attribute. Please select an item and try again.\n\n Esri error message: " +
                        ex.Message,
                        ex));
            }
        }

        private void UpdateAttributesWindow(int objectId, string datasetName)
        {
            if (identifyDialog != null)
            {
                if (identifyDialog.Visible)
                {
                    identifyDialog.ClearLayers();
                    var layer = MapUtil.FindFeatureLayerByDatasetName(esriMap.Map, datasetName);
                    identifyDialog.AddLayerIdentifyOID(layer, objectId);
                }
                else
                {
                    identifyDialog.ClearLayers();
                }
            }
        }

        private void SampleGridViewCellContentClickHandler(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex != -1) && (e.ColumnIndex != commentsColumn.Index))
            {
                isDataSetDirty = true;

                //this is to save any bound editors, i.e., check
                //boxes before doing any further business logic
                //when the mouse leaves the grid the events are
                //triggered in the wrong order causing errors
                sampleGridView.EndEdit();

                //a further action of false is set to true
                //when updating further action
                //confusing I know
                if (e.ColumnIndex == furtherActionColumn.Index)
                {
                    UpdateVisited(e.RowIndex);
                }

                UpdateUser(e.RowIndex);
                UpdateRunningTotals();
            }
        }

        //code (.net) to set the drop down box to the changed = true value
        //as soon as an item is selected i.e. no lost focus required
        private void SampleGridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                comboBox.SelectionChangeCommitted -= ComboSelectedIndexChanged;
                comboBox.SelectionChangeCommitted += ComboSelectedIndexChanged;
            }
        }

        //cache the cell index as there is no way
        //to get it without a cell object event for combo box
        //but the combo default event causes weird behaviour
        private void SampleGridViewCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            rowIndex = e.RowIndex;
        }

        private void ComboSelectedIndexChanged(object sender, EventArgs e)
        {
            if (rowIndex != -1)
            {
                isDataSetDirty = true;

                UpdateProblem(rowIndex);
                UpdateVisited(rowIndex);
                UpdateUser(rowIndex);
                UpdateRunningTotals();
            }
        }

        private void UpdateUser(int gridViewRowIndex)
        {
            sampleGridView.Rows[gridViewRowIndex].Cells[userIdColumn.Index].Value = Environment.UserName;
            sampleGridView.Rows[gridViewRowIndex].Cells[lastEditedDateColumn.Index].Value = DateTime.Now;
        }

        private void UpdateVisited(int gridViewRowIndex)
        {
            sampleGridView.Rows[gridViewRowIndex].Cells[visitedColumn.Index].Value = true;
        }

        private void UpdateProblem(int gridViewRowIndex)
        {
            sampleGridView.Rows[gridViewRowIndex].Cells[visitedColumn.Index].Value = true;
        }

        private void FilterComboBoxSelectedIndexChangedHandler(object sender, EventArgs e)
        {
            try
            {
                isLoading = true;
                var selectedItem = (UiItem<string>) filterComboBox.SelectedItem;

                sampleBindingSource.Filter = selectedItem.Value;

                //remove the OLE button after the filter is applied
                ClearCurrentCell();
                HideErrors(true);
            }
            finally
            {
                isLoading = false;
            }
        }

        private void ClearCurrentCell()
        {
            if (sampleGridView.CurrentCell != null)
            {
                sampleGridView.ClearSelection();
            }
        }

        private void ShowErrorsButtonClickHandler(object sender, EventArgs e)
        {
            if (errorsCollapsed)
            {
                ShowErrors();
            }
            else
            {
                HideErrors(false);
            }
        }

        private void ShowErrors()
        {
            sampleErrorsView.Visible = true;
            showErrorsButton.Text = "Hide Errors";
            errorsCollapsed = false;
        }

        private void HideErrors(bool disableButton)
        {
            sampleErrorsView.Visible = false;
            showErrorsButton.Text = "Show Errors";
            showErrorsButton.Enabled = !disableButton;
            errorsCollapsed = true;
        }

        private void LoadErrorsDoneHandler(object sender, EventArgs<DataTable> e)
        {
            sampleErrorsView.SampleErrors = e.Data;
        }

        private void SampleErrorsLoadCompletedHandler(object sender, EventArgs e)
        {
            UpdateRunningTotals();
        }

        private void ErrorsUpdatedHandler(object sender, EventArgs<SampleErrorsView.ErrorUpdateData> e)
        {
            var updateData = e.Data;
            var table = (DataTable) sampleBindingSource.DataSource;

            var row = table.Select("Guid='" + updateData.SampleRowGuid + "'")[0];
            var orgErrorCount = (int) row[ErrorsCountColumn.DataPropertyName];

            if (orgErrorCount != updateData.ErrorsCount)
            {
                isDataSetDirty = true;

                row[ErrorsCountColumn.DataPropertyName] = updateData.ErrorsCount;
                row[userIdColumn.DataPropertyName] = Environment.UserName;
                row[lastEditedDateColumn.DataPropertyName] = DateTime.Now;

                if (updateData.ErrorsCount > 0)
                {
                    row[visitedColumn.DataPropertyName] = true;
                }

                UpdateVisitedCount();
            }

            UpdateErrorsCount();
        }

        private List<EsriMap.MapFeature> GetMapFeatures()
        {
            var features = new List<EsriMap.MapFeature>();

            foreach (DataGridViewRow row in sampleGridView.Rows)
            {
                var dataRowView = (DataRowView)row.DataBoundItem;
                var objectId = (int)dataRowView.Row[objectIdColumn.DataPropertyName];
                var datasetName = (string)dataRowView.Row[DatasetNameColumn.DataPropertyName];

                features.Add(new EsriMap.MapFeature{DatasetName = datasetName, FeatureOid = objectId});
            }

            return features;
        }

        private void CellEnterEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == commentsColumn.Index)
            {
                //store the comment in a column so taht is can be checked for change later
                commentBeforeEnter = sampleGridView.Rows[e.RowIndex].Cells[commentsColumn.Index].Value.ToString();
            }
            else
            {
                commentBeforeEnter = string.Empty;
            }
        }

        private void CellLeaveEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == commentsColumn.Index)
            {
                //this is to save any bound editors, i.e., check
                //boxes before doing any further business logic
                //when the mouse leaves the grid the events are
                //triggered in the wrong order causing errors
                sampleGridView.EndEdit();

                var comment = sampleGridView.Rows[e.RowIndex].Cells[commentsColumn.Index].Value;

                //check if it has been updated
                if (comment != null)
                {
                    string commentText = comment.ToString();

                    if (commentText != commentBeforeEnter)
                    {
                        isDataSetDirty = true;

                        UpdateUser(e.RowIndex);
                        UpdateVisited(e.RowIndex);
                    }
                }
            }
        }

        private void SelectFeatureButtonClickHandler(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                esriMap.ClearSelection();

                var features = GetMapFeatures();

                esriMap.SelectFeatures(features.ToArray());
            }
            catch (Exception ex)
            {
                view.UpdateStatus(
                    new UiUpdateMessage("Failed to select sampler features.\n\n Esri error message: " + ex.Message, ex));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void SyncButtonClickHandler(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                var datasetNames =
                    (from item in GetMapFeatures()
                     select item.DatasetName).Distinct().ToArray();

                var feature = esriMap.GetFirstSelectedFeature(datasetNames);

                if (feature == null)
                {
                    view.UpdateStatus(
                        new UiUpdateMessage("There is no matching Feature in the current Sample Grid."));
                    return;
                }

                DataGridViewRow gridRow = null;

                foreach (DataGridViewRow row in sampleGridView.Rows)
                {
                    var dataRowView = (DataRowView) row.DataBoundItem;
                    var objectId = (int) dataRowView.Row[objectIdColumn.DataPropertyName];
                    var datasetName = (string) dataRowView.Row[DatasetNameColumn.DataPropertyName];

                    if (objectId == feature.FeatureOid && datasetName == feature.DatasetName)
                    {
                        gridRow = row;

                        break;
                    }
                }

                if (gridRow == null)
                {
                    view.UpdateStatus(
                        new UiUpdateMessage("There is no matching Feature in the current Sample Grid."));
                    return;
                }

                gridRow.Selected = true;
                sampleGridView.CurrentCell = gridRow.Cells[0];
            }
            catch (Exception ex)
            {
                view.UpdateStatus(
                    new UiUpdateMessage("Failed to sync features.\n\n Esri error message: " + ex.Message, ex));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            
        }

        private void RowEnterEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            //don't zoom or select items if 
            //i.e. user is loading a sample
            //when a sample is loaded only isLoading is toggled
            //only set to true when loading a sample
            if ((e.RowIndex != -1) && (!isLoading) && (!isSorting))
            {
                SelectRow(e.RowIndex);
            }
        }

        private void SelectRow(int rowIndex)
        {
            var row = (DataRowView)sampleGridView.Rows[rowIndex].DataBoundItem;
            var datasetName = (string)row.Row["DatasetName"];
            var objectId = (int)row.Row["ObjectId"];
            var guid = (Guid) row.Row["Guid"];

            ZoomToHighlight(objectId, datasetName);

            UpdateAttributesWindow(objectId, datasetName);

            //the number of errors per row is about
            //3 1/2 time faster to load using the original
            //row filter method, i.e. strings.format("Guid='{0}'", guid) but this isn't
            //particularly scalable as the number of records goes up and it'll be
            //hard to debug if errors appear with loading errors if a row is clicked
            //too quickly.
            sampleErrorsView.SampleRowIdFilter = guid;
            showErrorsButton.Enabled = true;
        }

        private void CellClickEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                isSorting = true;
            }
        }

        private void ColumnHeaderMouseClickHandler(object sender, DataGridViewCellMouseEventArgs e)
        {
            //this event is called twice when the mouse button is pressed at a grid header so we can't just check
            //for isSorting = false in CellClickEventHandler
            ClearCurrentCell();

            isSorting = false;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.BindingSource sampleBindingSource;
        private System.Windows.Forms.Panel gridPanel;
        private System.Windows.Forms.ComboBox filterComboBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button viewAttributesButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label sampleNameLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label totalRejectionSizeLabel;
        private System.Windows.Forms.Label totalSampleSizeLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label visitedLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label errorsLabel;
        private System.Windows.Forms.TableLayoutPanel mainPanel;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Panel gridViewPanelContainer;
        private System.Windows.Forms.DataGridView sampleGridView;
        private System.Windows.Forms.Button showErrorsButton;
        private SelviTix.GeoData.RandomSampler.UserControls.SampleErrorsView sampleErrorsView;
        private System.Windows.Forms.Panel gridAndButtonContainer;
        private System.Windows.Forms.FlowLayoutPanel sampleErrorsButtonContainer;
        private System.Windows.Forms.Panel gridViewContainer;
        private System.Windows.Forms.DataGridViewTextBoxColumn DatasetNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn objectIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CustomColumnNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn customColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn visitedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ErrorsCountColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn furtherActionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn userIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn lastEditedDateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn commentsColumn;
        private System.Windows.Forms.Button selectFeatureButton;
        private System.Windows.Forms.Button syncButton;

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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RandomSampleGridForm));
            this.sampleBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridPanel = new System.Windows.Forms.Panel();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.syncButton = new System.Windows.Forms.Button();
            this.selectFeatureButton = new System.Windows.Forms.Button();
            this.viewAttributesButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.filterComboBox = new System.Windows.Forms.ComboBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.sampleNameLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.totalRejectionSizeLabel = new System.Windows.Forms.Label();
            this.totalSampleSizeLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.visitedLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.errorsLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gridViewPanelContainer = new System.Windows.Forms.Panel();
            this.gridAndButtonContainer = new System.Windows.Forms.Panel();
            this.gridViewContainer = new System.Windows.Forms.Panel();
            this.sampleGridView = new System.Windows.Forms.DataGridView();
            this.DatasetNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.objectIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CustomColumnNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.customColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.visitedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ErrorsCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.furtherActionColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.userIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastEditedDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.commentsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sampleErrorsButtonContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.showErrorsButton = new System.Windows.Forms.Button();
            this.sampleErrorsView = new SelviTix.GeoData.RandomSampler.UserControls.SampleErrorsView();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBindingSource)).BeginInit();
            this.gridPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.gridViewPanelContainer.SuspendLayout();
            this.gridAndButtonContainer.SuspendLayout();
            this.gridViewContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sampleGridView)).BeginInit();
            this.sampleErrorsButtonContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridPanel
            // 
            this.gridPanel.Controls.Add(this.buttonsPanel);
            this.gridPanel.Controls.Add(this.tableLayoutPanel1);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(3, 3);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(1192, 35);
            this.gridPanel.TabIndex = 1;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.syncButton);
            this.buttonsPanel.Controls.Add(this.selectFeatureButton);
            this.buttonsPanel.Controls.Add(this.viewAttributesButton);
            this.buttonsPanel.Controls.Add(this.label6);
            this.buttonsPanel.Controls.Add(this.filterComboBox);
            this.buttonsPanel.Controls.Add(this.saveButton);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonsPanel.Location = new System.Drawing.Point(609, 0);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(583, 35);
            this.buttonsPanel.TabIndex = 12;
            // 
            // syncButton
            // 
            this.syncButton.Enabled = false;
            this.syncButton.Location = new System.Drawing.Point(469, 3);
            this.syncButton.Name = "syncButton";
            this.syncButton.Size = new System.Drawing.Size(111, 23);
            this.syncButton.TabIndex = 13;
            this.syncButton.Text = "Sync To Selected";
            this.syncButton.UseVisualStyleBackColor = true;
            this.syncButton.Click += new System.EventHandler(this.SyncButtonClickHandler);
            // 
            // selectFeatureButton
            // 
            this.selectFeatureButton.Enabled = false;
            this.selectFeatureButton.Location = new System.Drawing.Point(366, 3);
            this.selectFeatureButton.Name = "selectFeatureButton";
            this.selectFeatureButton.Size = new System.Drawing.Size(97, 23);
            this.selectFeatureButton.TabIndex = 12;
            this.selectFeatureButton.Text = "Select Features";
            this.selectFeatureButton.UseVisualStyleBackColor = true;
            this.selectFeatureButton.Click += new System.EventHandler(this.SelectFeatureButtonClickHandler);
            // 
            // viewAttributesButton
            // 
            this.viewAttributesButton.Enabled = false;
            this.viewAttributesButton.Location = new System.Drawing.Point(273, 3);
            this.viewAttributesButton.Name = "viewAttributesButton";
            this.viewAttributesButton.Size = new System.Drawing.Size(88, 23);
            this.viewAttributesButton.TabIndex = 1;
            this.viewAttributesButton.Text = "View Attributes";
            this.viewAttributesButton.UseVisualStyleBackColor = true;
            this.viewAttributesButton.Click += new System.EventHandler(this.ViewAttributesButtonClickHandler);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Sample Filter:";
            // 
            // filterComboBox
            // 
            this.filterComboBox.Enabled = false;
            this.filterComboBox.FormattingEnabled = true;
            this.filterComboBox.Location = new System.Drawing.Point(79, 5);
            this.filterComboBox.Name = "filterComboBox";
            this.filterComboBox.Size = new System.Drawing.Size(137, 21);
            this.filterComboBox.TabIndex = 11;
            this.filterComboBox.SelectedIndexChanged += new System.EventHandler(this.FilterComboBoxSelectedIndexChangedHandler);
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.Location = new System.Drawing.Point(222, 3);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(45, 23);
            this.saveButton.TabIndex = 2;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.SaveButtonClickHandler);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 245F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 67F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 129F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.sampleNameLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.totalRejectionSizeLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.totalSampleSizeLabel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.visitedLabel, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.errorsLabel, 5, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 45.09804F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 54.90196F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(582, 35);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Right;
            this.label1.Location = new System.Drawing.Point(10, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = Settings.Default.SampleNameHeader;
            // 
            // sampleNameLabel
            // 
            this.sampleNameLabel.AutoSize = true;
            this.sampleNameLabel.Location = new System.Drawing.Point(89, 0);
            this.sampleNameLabel.Name = "sampleNameLabel";
            this.sampleNameLabel.Size = new System.Drawing.Size(0, 13);
            this.sampleNameLabel.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Right;
            this.label4.Location = new System.Drawing.Point(348, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = Settings.Default.SampleSizeFullHeader;
            // 
            // totalRejectionSizeLabel
            // 
            this.totalRejectionSizeLabel.AutoSize = true;
            this.totalRejectionSizeLabel.Location = new System.Drawing.Point(419, 0);
            this.totalRejectionSizeLabel.Name = "totalRejectionSizeLabel";
            this.totalRejectionSizeLabel.Size = new System.Drawing.Size(0, 13);
            this.totalRejectionSizeLabel.TabIndex = 8;
            // 
            // totalSampleSizeLabel
            // 
            this.totalSampleSizeLabel.AutoSize = true;
            this.totalSampleSizeLabel.Location = new System.Drawing.Point(419, 15);
            this.totalSampleSizeLabel.Name = "totalSampleSizeLabel";
            this.totalSampleSizeLabel.Size = new System.Drawing.Size(0, 13);
            this.totalSampleSizeLabel.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Right;
            this.label5.Location = new System.Drawing.Point(338, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(75, 20);
            this.label5.TabIndex = 7;
            this.label5.Text = Settings.Default.RejectionSizeHeader;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Right;
            this.label3.Location = new System.Drawing.Point(493, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = Settings.Default.VisitedHeader;
            // 
            // visitedLabel
            // 
            this.visitedLabel.AutoSize = true;
            this.visitedLabel.Location = new System.Drawing.Point(537, 0);
            this.visitedLabel.Name = "visitedLabel";
            this.visitedLabel.Size = new System.Drawing.Size(37, 13);
            this.visitedLabel.TabIndex = 10;
            this.visitedLabel.Text = "visited";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Right;
            this.label2.Location = new System.Drawing.Point(497, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = Settings.Default.TotalErrorsHeader;
            // 
            // errorsLabel
            // 
            this.errorsLabel.AutoSize = true;
            this.errorsLabel.Location = new System.Drawing.Point(537, 15);
            this.errorsLabel.Name = "errorsLabel";
            this.errorsLabel.Size = new System.Drawing.Size(33, 13);
            this.errorsLabel.TabIndex = 11;
            this.errorsLabel.Text = "errors";
            // 
            // mainPanel
            // 
            this.mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.ColumnCount = 1;
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mainPanel.Controls.Add(this.gridViewPanelContainer, 0, 1);
            this.mainPanel.Controls.Add(this.gridPanel, 0, 0);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(10);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 2;
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.Size = new System.Drawing.Size(1198, 235);
            this.mainPanel.TabIndex = 0;
            // 
            // gridViewPanelContainer
            // 
            this.gridViewPanelContainer.Controls.Add(this.gridAndButtonContainer);
            this.gridViewPanelContainer.Controls.Add(this.sampleErrorsView);
            this.gridViewPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridViewPanelContainer.Location = new System.Drawing.Point(3, 44);
            this.gridViewPanelContainer.Name = "gridViewPanelContainer";
            this.gridViewPanelContainer.Size = new System.Drawing.Size(1192, 188);
            this.gridViewPanelContainer.TabIndex = 1;
            // 
            // gridAndButtonContainer
            // 
            this.gridAndButtonContainer.Controls.Add(this.gridViewContainer);
            this.gridAndButtonContainer.Controls.Add(this.sampleErrorsButtonContainer);
            this.gridAndButtonContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAndButtonContainer.Location = new System.Drawing.Point(0, 0);
            this.gridAndButtonContainer.Name = "gridAndButtonContainer";
            this.gridAndButtonContainer.Size = new System.Drawing.Size(1192, 109);
            this.gridAndButtonContainer.TabIndex = 1;
            // 
            // gridViewContainer
            // 
            this.gridViewContainer.Controls.Add(this.sampleGridView);
            this.gridViewContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridViewContainer.Location = new System.Drawing.Point(0, 0);
            this.gridViewContainer.Name = "gridViewContainer";
            this.gridViewContainer.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.gridViewContainer.Size = new System.Drawing.Size(1192, 78);
            this.gridViewContainer.TabIndex = 3;
            // 
            // sampleGridView
            // 
            this.sampleGridView.AllowUserToAddRows = false;
            this.sampleGridView.AllowUserToDeleteRows = false;
            this.sampleGridView.AllowUserToOrderColumns = true;
            this.sampleGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sampleGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.sampleGridView.AutoGenerateColumns = false;
            this.sampleGridView.BackgroundColor = System.Drawing.Color.Silver;
            this.sampleGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sampleGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.sampleGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sampleGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DatasetNameColumn,
            this.objectIdColumn,
            this.CustomColumnNameColumn,
            this.customColumn,
            this.visitedColumn,
            this.ErrorsCountColumn,
            this.furtherActionColumn,
            this.userIdColumn,
            this.lastEditedDateColumn,
            this.commentsColumn});
            this.sampleGridView.DataSource = this.sampleBindingSource;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sampleGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.sampleGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sampleGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.sampleGridView.Location = new System.Drawing.Point(0, 0);
            this.sampleGridView.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.sampleGridView.MinimumSize = new System.Drawing.Size(0, 114);
            this.sampleGridView.MultiSelect = false;
            this.sampleGridView.Name = "sampleGridView";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sampleGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.sampleGridView.RowHeadersWidth = 20;
            this.sampleGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.sampleGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.LemonChiffon;
            this.sampleGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.sampleGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sampleGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sampleGridView.Size = new System.Drawing.Size(1192, 114);
            this.sampleGridView.TabIndex = 0;
            this.sampleGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.SampleGridViewCellBeginEdit);
            this.sampleGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellClickEventHandler);
            this.sampleGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SampleGridViewCellContentClickHandler);
            this.sampleGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellEnterEventHandler);
            this.sampleGridView.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellLeaveEventHandler);
            this.sampleGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ColumnHeaderMouseClickHandler);
            this.sampleGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.SampleGridViewEditingControlShowing);
            this.sampleGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.RowEnterEventHandler);
            // 
            // DatasetNameColumn
            // 
            this.DatasetNameColumn.DataPropertyName = "DatasetName";
            this.DatasetNameColumn.HeaderText = "DatasetNameColumn";
            this.DatasetNameColumn.Name = "DatasetNameColumn";
            this.DatasetNameColumn.ReadOnly = true;
            this.DatasetNameColumn.Width = 150;
            // 
            // objectIdColumn
            // 
            this.objectIdColumn.DataPropertyName = "ObjectId";
            this.objectIdColumn.HeaderText = "ObjectId";
            this.objectIdColumn.Name = "objectIdColumn";
            this.objectIdColumn.ReadOnly = true;
            this.objectIdColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.objectIdColumn.Width = 80;
            // 
            // CustomColumnNameColumn
            // 
            this.CustomColumnNameColumn.DataPropertyName = "CustomColumnName";
            this.CustomColumnNameColumn.HeaderText = "CustomColumnNameColumn";
            this.CustomColumnNameColumn.Name = "CustomColumnNameColumn";
            this.CustomColumnNameColumn.ReadOnly = true;
            // 
            // customColumn
            // 
            this.customColumn.DataPropertyName = "CustomColumnValue";
            this.customColumn.HeaderText = "CustomColumn";
            this.customColumn.Name = "customColumn";
            this.customColumn.ReadOnly = true;
            // 
            // visitedColumn
            // 
            this.visitedColumn.DataPropertyName = "HasBeenVisited";
            this.visitedColumn.HeaderText = "HasBeenVisited";
            this.visitedColumn.Name = "visitedColumn";
            this.visitedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ErrorsCountColumn
            // 
            this.ErrorsCountColumn.DataPropertyName = "ErrorsCount";
            this.ErrorsCountColumn.HeaderText = "ErrorsCountColumn";
            this.ErrorsCountColumn.Name = "ErrorsCountColumn";
            this.ErrorsCountColumn.ReadOnly = true;
            // 
            // furtherActionColumn
            // 
            this.furtherActionColumn.DataPropertyName = "IsFurtherActionRequired";
            this.furtherActionColumn.FalseValue = "false";
            this.furtherActionColumn.HeaderText = "IsFurtherActionRequired";
            this.furtherActionColumn.Name = "furtherActionColumn";
            this.furtherActionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // userIdColumn
            // 
            this.userIdColumn.DataPropertyName = "UserId";
            this.userIdColumn.HeaderText = "userIdColumn";
            this.userIdColumn.Name = "userIdColumn";
            this.userIdColumn.ReadOnly = true;
            // 
            // lastEditedDateColumn
            // 
            this.lastEditedDateColumn.DataPropertyName = "LastEditedDateTime";
            dataGridViewCellStyle5.Format = "g";
            dataGridViewCellStyle5.NullValue = null;
            this.lastEditedDateColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.lastEditedDateColumn.HeaderText = "lastEditedDateColumn";
            this.lastEditedDateColumn.Name = "lastEditedDateColumn";
            this.lastEditedDateColumn.ReadOnly = true;
            // 
            // commentsColumn
            // 
            this.commentsColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.commentsColumn.DataPropertyName = "Comments";
            this.commentsColumn.HeaderText = "Comments";
            this.commentsColumn.Name = "commentsColumn";
            // 
            // sampleErrorsButtonContainer
            // 
            this.sampleErrorsButtonContainer.Controls.Add(this.showErrorsButton);
            this.sampleErrorsButtonContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sampleErrorsButtonContainer.Location = new System.Drawing.Point(0, 78);
            this.sampleErrorsButtonContainer.Name = "sampleErrorsButtonContainer";
            this.sampleErrorsButtonContainer.Size = new System.Drawing.Size(1192, 31);
            this.sampleErrorsButtonContainer.TabIndex = 2;
            // 
            // showErrorsButton
            // 
            this.showErrorsButton.Enabled = false;
            this.showErrorsButton.Location = new System.Drawing.Point(3, 3);
            this.showErrorsButton.Name = "showErrorsButton";
            this.showErrorsButton.Size = new System.Drawing.Size(103, 23);
            this.showErrorsButton.TabIndex = 0;
            this.showErrorsButton.Text = "Sample Errors >>";
            this.showErrorsButton.UseVisualStyleBackColor = true;
            this.showErrorsButton.Click += new System.EventHandler(this.ShowErrorsButtonClickHandler);
            // 
            // sampleErrorsView
            // 
            this.sampleErrorsView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sampleErrorsView.Location = new System.Drawing.Point(0, 109);
            this.sampleErrorsView.Name = "sampleErrorsView";
            this.sampleErrorsView.SampleErrors = null;
            this.sampleErrorsView.Size = new System.Drawing.Size(1192, 79);
            this.sampleErrorsView.TabIndex = 0;
            // 
            // RandomSampleGridForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1198, 240);
            this.Controls.Add(this.mainPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RandomSampleGridForm";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.Text = "RandomSampleGridForm";
            ((System.ComponentModel.ISupportInitialize)(this.sampleBindingSource)).EndInit();
            this.gridPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.gridViewPanelContainer.ResumeLayout(false);
            this.gridAndButtonContainer.ResumeLayout(false);
            this.gridViewContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sampleGridView)).EndInit();
            this.sampleErrorsButtonContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
