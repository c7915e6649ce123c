/*
 * Lists the stored samples in a grid bound through sampleBindingSource and lets the user open one,
 * delete or unlock several, change reviewers, and export to CSV. The constructor subscribes to the
 * view model's loaded events, and LoadView then calls Load, whose results arrive in
 * ViewModelSampleNamesLoaded and ReviewersLoadHandler. Row selection decides which buttons are
 * enabled and which export entries the combo box offers, and picking an entry starts that export.
 * Reviewer edits are collected in dirtySamples until Apply sends them or Reset reloads. Opening a
 * sample stores its id in SelectedSampleId and closes the form so the caller can read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.ViewModels;

namespace SelviTix.GeoData.RandomSampler {
  public partial class ManageSamplesView : Form, IManageSamplesView {
    /// <summary>
    /// Passed on to the view model and to the field selection dialog used by the advanced export.
    /// </summary>
    private readonly IApplication application;
    /// <summary>
    /// Entries offered when no row is selected. Index 0 is a blank entry that the export handler
    /// ignores, and the management view needs no selection because it exports every row.
    /// </summary>
    private readonly string[] ExportNoSamplesSelectedValues = new[] {string.Empty, Settings.Default.ExportManagementView};
    /// <summary>
    /// Entries offered once at least one row is selected. The blank entry stays at index 0 so that
    /// resetting the index to 0 never starts an export.
    /// </summary>
    private readonly string[] ExportSamplesSelectedValues = new[] {
      string.Empty,
      Settings.Default.ExportBasic,
      Settings.Default.ExportAdvanced,
      Settings.Default.ExportManagementView
    };
    private readonly View<IManageSamplesViewModel> view;

    /// <summary>
    /// Handlers are subscribed here, before the Load event calls Load, so no loaded result is
    /// missed. Header texts from Settings replace the ones the designer sets.
    /// </summary>
    public ManageSamplesView(IApplication application) {
      this.application = application;
      InitializeComponent();
      view = new View<IManageSamplesViewModel>(this);
      view.ViewModel = new ManageSamplesViewModel(application);
      view.ViewModel.LoadReviewersDone += ReviewersLoadHandler;
      view.ViewModel.LoadSampleNamesDone += ViewModelSampleNamesLoaded;
      lastEditUserIdColumn.HeaderText = Settings.Default.UserIdHeader;
      sampleNameDataGridViewTextBoxColumn.HeaderText = Settings.Default.SampleNameHeader;
      sampleMethodDataGridViewTextBoxColumn.HeaderText = Settings.Default.SampleMethodHeader;
      dataSetNameDataGridViewTextBoxColumn.HeaderText = Settings.Default.DataSetNameHeader;
      sampleSizeDataGridViewTextBoxColumn.HeaderText = Settings.Default.SampleSizeHeader;
      ReviewerColumn.HeaderText = Settings.Default.ReviewerHeader;
      PercentComplete.HeaderText = Settings.Default.PercentCompletedHeader;
      CreatedDateTime.HeaderText = Settings.Default.CreatedDateHeader;
    }

    #region Members

    /// <summary>
    /// Set only by OpenSelected, just before Close. If the form is closed any other way it keeps
    /// the int default of 0. Unlock skips any sample whose id equals it.
    /// </summary>
    public int SelectedSampleId { get; private set; }

    #endregion

    private void LoadView(object sender, System.EventArgs e) {
      // The export list is bound first: loading the samples changes the selection, which resets it.
      exportComboBox.DataSource = ExportNoSamplesSelectedValues;
      exportComboBox.SelectedIndex = 0;
      view.ViewModel.Load();
    }

    /// <summary>
    /// Setting DataSource rebuilds the rows, so the lock check can only run after it. Locked
    /// samples get a read-only reviewer cell. Setting Dirty to false discards edits recorded
    /// against the old list and disables Reset and Apply.
    /// </summary>
    private void ViewModelSampleNamesLoaded(object sender, EventArgs<SortableBindingList<SampleDetailsViewObject>> e) {
      sampleBindingSource.DataSource = e.Data;
      foreach (DataGridViewRow row in samplesDataGridView.Rows) {
        if (((SampleDetailsViewObject) row.DataBoundItem).IsLocked) {
          row.Cells[ReviewerColumn.Index].ReadOnly = true;
        }
      }
      Dirty = false;
      // Deselects the current cell, so the load does not finish with a highlighted row.
      if (samplesDataGridView.CurrentCell != null) samplesDataGridView.CurrentCell.Selected = false;
    }

    private void ReviewersLoadHandler(object sender, EventArgs<string[]> e) {
      // Items, not a bound list: Mono's drop-down for a bound list shows the list's last position
      // instead of the cell's own reviewer. Each load replaces the reviewers.
      ReviewerColumn.Items.Clear();
      ReviewerColumn.Items.AddRange(e.Data);
    }

    private void OpenButtonClick(object sender, System.EventArgs e) {
      OpenSelected();
    }

    /// <summary>
    /// Deletion needs a selection and an OK on the confirmation. Every selected row is passed to
    /// the view model together.
    /// </summary>
    private void DeleteClick(object sender, System.EventArgs e) {
      if (samplesDataGridView.SelectedRows.Count > 0) {
        if (MessageBox.Show("Confirm that you wish to delete the sample(s) from the database.", "Random Sampler", MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Warning) == DialogResult.OK) view.ViewModel.DeleteSamples(GetSelectedSamples());
      }
      else {
        MessageBox.Show("Please select a the sample(s) to delete.", "Random Sampler");
      }
    }

    /// <summary>
    /// Uses only the first selected row. Open is enabled only when exactly one row is selected, but
    /// a row-header double-click can still reach here with several selected.
    /// </summary>
    private void OpenSelected() {
      if (samplesDataGridView.SelectedRows.Count > 0) {
        var item = (SampleDetailsViewObject) samplesDataGridView.SelectedRows[0].DataBoundItem;
        SelectedSampleId = item.SampleDetails.SampleId;
        Close();
      }
      else {
        MessageBox.Show("No sample was selected.", "Random Sampler");
      }
    }

    /// <summary>
    /// One selected row exports that sample to a file named after it. Two or more export all
    /// selected ids to one aggregate file, and zero selected does nothing. additionalFields is
    /// empty for the basic export and holds the chosen fields for the advanced one. Cancelling the
    /// save dialog exports nothing.
    /// </summary>
    private void Export(params string[] additionalFields) {
      if (samplesDataGridView.SelectedRows.Count == 1) {
        var item = (SampleDetailsViewObject) samplesDataGridView.SelectedRows[0].DataBoundItem;
        var dlg = new SaveFileDialog
                    {
                      Title = "Browse to location sample will be exported.",
                      FileName = item.SampleName + ".csv",
                      OverwritePrompt = true,
                      Filter = "CSV files (*.csv)|*.csv",
                      AddExtension = true
                    };
        if (dlg.ShowDialog() != DialogResult.Cancel) {
          string path = dlg.FileName;
          view.ViewModel.ExportSample(new ExportDetails {
                                                          Path = path,
                                                          SampleIds = new[] {item.SampleDetails.SampleId},
                                                          AdditionalFields = additionalFields
                                                        });
        }
      }
      else if (samplesDataGridView.SelectedRows.Count > 1) {
        var dlg = new SaveFileDialog
                    {
                      Title = "Browse to location samples will be exported.",
                      FileName = "Random Sampler Aggregate Export.csv",
                      OverwritePrompt = true,
                      Filter = "CSV files (*.csv)|*.csv",
                      AddExtension = true
                    };
        if (dlg.ShowDialog() != DialogResult.Cancel) {
          string path = dlg.FileName;
          view.ViewModel.ExportSample(new ExportDetails
                                        {
                                          Path = path,
                                          SampleIds = GetSelectedSampleNames(),
                                          AdditionalFields = additionalFields
                                        });
        }
      }
    }

    /// <summary>
    /// Takes every row in the grid, not just the selected ones. For example, with 5 rows and 1
    /// selected, all 5 ids are exported. The export type is set to ManagementView and no additional
    /// fields are passed.
    /// </summary>
    private void ExportMagementView() {
      var managementViewReportSampleIds = new List<int>();
      foreach (DataGridViewRow row in samplesDataGridView.Rows) {
        managementViewReportSampleIds.Add(((SampleDetailsViewObject) row.DataBoundItem).SampleDetails.SampleId);
      }
      {
        var dlg = new SaveFileDialog
                    {
                      Title = "Browse to location samples will be exported.",
                      FileName = "ManagementViewExport.csv",
                      OverwritePrompt = true,
                      Filter = "CSV files (*.csv)|*.csv",
                      AddExtension = true
                    };
        {
          if (dlg.ShowDialog() != DialogResult.Cancel) {
            string path = dlg.FileName;
            view.ViewModel.ExportSample(new ExportDetails
                                          {
                                            Path = path,
                                            SampleIds = managementViewReportSampleIds.ToArray(),
                                            ExportType = ExportType.ManagementView
                                          });
          }
        }
      }
    }

    /// <summary>
    /// Despite the name, returns the selected samples' ids.
    /// </summary>
    private int[] GetSelectedSampleNames() {
      return GetSelectedSamples().Select(sample => sample.SampleId).ToArray();
    }

    /// <summary>
    /// Unwraps each selected row's bound view object to its SampleDetails, in the order
    /// SelectedRows lists them.
    /// </summary>
    private List<SampleDetails> GetSelectedSamples() {
      var sampleDetails = new List<SampleDetailsViewObject>();
      foreach (DataGridViewRow row in samplesDataGridView.SelectedRows) {
        sampleDetails.Add((SampleDetailsViewObject) row.DataBoundItem);
      }
      return sampleDetails.Select(item => item.SampleDetails).ToList();
    }

    /// <summary>
    /// Open is enabled for exactly one selected row, while Delete and Unlock are enabled for any
    /// number above zero. Swapping DataSource changes which export entries are offered.
    /// </summary>
    private void samplesDataGridView_SelectionChanged(object sender, System.EventArgs e) {
      // Mono's ComboBox takes the position a list last had when that list is bound again, which
      // would start the export last chosen from it; the blank entry starts none.
      exportComboBox.SelectedIndex = 0;
      if (samplesDataGridView.SelectedRows.Count > 0) {
        openButton.Enabled = samplesDataGridView.SelectedRows.Count > 1 ? false : true;
        exportComboBox.DataSource = ExportSamplesSelectedValues;
        exportComboBox.SelectedIndex = 0;
        deleteButton.Enabled = true;
        unlockButton.Enabled = true;
      }
      else {
        deleteButton.Enabled = false;
        unlockButton.Enabled = false;
        openButton.Enabled = false;
        exportComboBox.DataSource = ExportNoSamplesSelectedValues;
        exportComboBox.SelectedIndex = 0;
      }
    }

    #region Private UI Handlers

    /// <summary>
    /// A row index of -1 is the header row, which has no sample behind it.
    /// </summary>
    private void CellDoubleClickEventHandler(object sender, DataGridViewCellMouseEventArgs e) {
      if (e.RowIndex > -1) {
        OpenSelected();
      }
    }

    /// <summary>
    /// Write-only switch for the Reset and Apply buttons. Setting it to false also drops every
    /// recorded edit.
    /// </summary>
    private bool Dirty {
      set {
        resetButton.Enabled = value;
        applyButton.Enabled = value;
        if (!value) dirtySamples.Clear();
      }
    }

    /// <summary>
    /// Keyed by sample name, so several edits to one sample keep a single entry, and the last edit
    /// wins.
    /// </summary>
    private readonly IDictionary<string, SampleDetails> dirtySamples = new Dictionary<string, SampleDetails>();

    /// <summary>
    /// Reset reloads from the view model instead of undoing the edits in place. The loaded-list
    /// handler then clears the recorded edits.
    /// </summary>
    private void ResetButtonClickHandler(object sender, System.EventArgs e) {
      view.ViewModel.Load();
    }

    /// <summary>
    /// Nothing is sent when no edit was recorded. Sending does not clear Dirty here.
    /// </summary>
    private void ApplyButtonClickHandler(object sender, System.EventArgs e) {
      if (dirtySamples.Count > 0) {
        view.ViewModel.UpdateSamples(dirtySamples.Values);
      }
    }

    /// <summary>
    /// Records the whole sample behind the edited row, not the single cell that changed.
    /// </summary>
    private void CellEndEditHandler(object sender, DataGridViewCellEventArgs e) {
      var item = (SampleDetailsViewObject) samplesDataGridView.Rows[e.RowIndex].DataBoundItem;
      dirtySamples[item.SampleName] = item.SampleDetails;
      // Mono's DataGridView never raises CurrentCellDirtyStateChanged, so the recorded edit enables Reset and
      // Apply too.
      Dirty = true;
    }

    private void DirtyStateChangedHandler(object sender, System.EventArgs e) {
      Dirty = true;
    }

    /// <summary>
    /// Entries are matched by comparing the selected string with the Settings values. The advanced
    /// export runs only if rows are selected and the field dialog returns OK. The local variable
    /// named view shadows the field of the same name.
    /// </summary>
    private void ExportSelectedValueChangedHandler(object sender, System.EventArgs e) {
      if (exportComboBox.SelectedIndex != 0) {
        if (Settings.Default.ExportBasic.Equals(exportComboBox.SelectedItem)) {
          Export();
        }
        else if (exportComboBox.SelectedItem.Equals(Settings.Default.ExportAdvanced)) {
          if (samplesDataGridView.SelectedRows.Count > 0) {
            ISelectFieldsView view = new SelectFieldsView(GetSelectedSamples().ToArray(), application);
            if (view.Show(this) == DialogResult.OK) {
              Export(view.SelectedFields);
            }
          }
        }
        else if (exportComboBox.SelectedItem.Equals(Settings.Default.ExportManagementView)) {
          ExportMagementView();
        }
      }
    }

    /// <summary>
    /// After confirmation, each selected id other than SelectedSampleId is unlocked one by one. The
    /// grid is then reloaded, which refreshes the lock icons and read-only reviewer cells.
    /// </summary>
    private void UnlockButtonClickHandler(object sender, System.EventArgs e) {
      if (samplesDataGridView.SelectedRows.Count > 0) {
        if (
          MessageBox.Show("Confirm that you wish to unlock the sample(s) in the database.", "Random Sampler", MessageBoxButtons.OKCancel,
                          MessageBoxIcon.Warning) == DialogResult.OK) {
          var sampleIds = GetSelectedSampleNames();
          foreach (int sampleId in sampleIds) {
            if (sampleId != SelectedSampleId) {
              view.ViewModel.UnlockSample(sampleId);
            }
          }
          view.ViewModel.Load();
        }
      }
      else {
        MessageBox.Show("Please select a the sample(s) to unlock.", "Random Sampler");
      }
    }

    /// <summary>
    /// For cells in the first column, the sample name, the cell's own value becomes its tooltip.
    /// </summary>
    private void CellFormattingHandler(object sender, DataGridViewCellFormattingEventArgs e) {
      if (e.ColumnIndex == samplesDataGridView.Columns[0].Index) {
         DataGridViewCell cell = samplesDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
         cell.ToolTipText = samplesDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString();
      }
    }
     #endregion
  }
}
