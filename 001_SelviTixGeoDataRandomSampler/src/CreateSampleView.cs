/*
 * Collects sampling options for the ticked layers and passes CreateSampleRequest objects to
 * CreateSampleViewModel. The view model answers through events: loaded datasets and reviewers fill
 * the layer list and reviewer box, and CreateComplete sets SampleCreated. Ticking layers refreshes
 * the identifier choices, and Create asks for a name in a nested dialog before building the
 * requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.ViewModels;

namespace SelviTix.GeoData.RandomSampler {
  /// <summary>
  /// Dialog that draws a new sample from the ticked layers: the sample type and its value, whole layers or their
  /// selected features, the breakpoint, the identifier field the layers have in common and the reviewer. The name is
  /// asked for in ChooseSampleNameView; with one sample per layer each is named "name_layer".
  /// </summary>
  public partial class CreateSampleView : Form, ICreateSampleView {
    private readonly IApplication application;
    private readonly View<ICreateSampleViewModel> view;

    public CreateSampleView(IApplication application) {
      this.application = application;
      InitializeComponent();
      // The handlers are attached right after the view model is made, so they are in place before
      // LoadView calls Load.
      view = new View<ICreateSampleViewModel>(this, new CreateSampleViewModel(application));
      view.ViewModel.DataSetsLoadComplete += DataSetsLoaded;
      view.ViewModel.ReviewersLoadComplete += ReviewersLoaded;
      view.ViewModel.CreateComplete += SampleCreatedHandler;
      sampleTypeComboBox.DataSource = Enum.GetValues(typeof(SampleType));
    }

    #region ICreateSampleView Members

    void ICreateSampleView.ShowDialog() {
      ShowDialog();
    }

    public bool SampleCreated { get; private set; }

    #endregion

    private void LoadView(object sender, EventArgs e) {
      view.ViewModel.Load();
    }

    private void DataSetsLoaded(object sender, EventArgs<UiItem<IEsriDatasetDetails>[]> e) {
      layersListBox.DisplayMember = "Description";
      layersListBox.Items.AddRange(e.Data);
    }

    private void ReviewersLoaded(object sender, EventArgs<string[]> e) {
      reviewerComboBox.DataSource = e.Data;
    }

    private void SampleCreatedHandler(object sender, EventArgs<CreateSampleRequest> e) {
      SampleCreated = true;
    }

    private IEsriDatasetDetails[] CheckedLayers() {
      return layersListBox.CheckedItems.Cast<UiItem<IEsriDatasetDetails>>().Select(item => item.Value).ToArray();
    }

    /// <summary>
    /// The identifier fields offered are those every ticked layer has; the check state changes after this event.
    /// </summary>
    private void LayerItemCheckHandler(object sender, ItemCheckEventArgs e) {
      // ItemCheck is raised before CheckedItems changes, so the pending change is applied by hand:
      // ticking C while A and B are ticked gives A, B, C.
      var layers = CheckedLayers().ToList();
      var layer = ((UiItem<IEsriDatasetDetails>) layersListBox.Items[e.Index]).Value;
      if (e.NewValue == CheckState.Checked) layers.Add(layer);
      else layers.Remove(layer);
      // The leading empty entry lets the user pick no identifier; it reaches CustomColumnName as
      // an empty string.
      var fields = new List<string> {string.Empty};
      fields.AddRange(view.ViewModel.GetCommonFields(layers));
      identifierComboBox.DataSource = fields;
    }

    private void SampleTypeChangedHandler(object sender, EventArgs e) {
      // Lowering Maximum also pulls a larger Value down, so 250 becomes 100 on switching to
      // Percentage.
      sampleValueNumericUpDown.Maximum = SelectedSampleType == SampleType.Percentage ? 100 : int.MaxValue;
    }

    private SampleType SelectedSampleType {
      get { return (SampleType) sampleTypeComboBox.SelectedItem; }
    }

    private void CreateButtonClickHandler(object sender, EventArgs e) {
      var layers = CheckedLayers();
      if (layers.Length == 0) {
        UiManager.ShowUiMessage("Select the layers to sample.");
        return;
      }
      // The name dialog gets the layer names only when one sample per layer is made; otherwise it
      // gets an empty array.
      var layerNames = perLayerCheckBox.Checked ? layers.Select(layer => layer.FeatureLayerName).ToArray() : new string[0];
      string sampleName;
      using (var nameView = new ChooseSampleNameView(application, layerNames)) {
        nameView.ShowDialog(this);
        sampleName = nameView.SelectedSampleName;
      }
      // A null or empty name ends the click without creating anything.
      if (string.IsNullOrEmpty(sampleName)) return;

      var details = CreateDetails();
      // With one sample per layer, name "s" and layers Roads and Rivers give requests "s_Roads"
      // and "s_Rivers", each with one layer; otherwise one request holds all ticked layers.
      var requests = perLayerCheckBox.Checked
                       ? layers.Select(layer => CreateRequest(details, sampleName + "_" + layer.FeatureLayerName, layer))
                       : new[] {CreateRequest(details, sampleName, layers)};
      view.ViewModel.CreateSamples(requests.ToArray());
      // The dialog closes only if CreateComplete was raised by the time CreateSamples returns;
      // otherwise it stays open for another try.
      if (SampleCreated) Close();
    }

    private SampleDetails CreateDetails() {
      // The decimal is truncated to int and written to both SamplePercentage and AbsoluteValue;
      // SampleMethod tells which one applies.
      var value = (int) sampleValueNumericUpDown.Value;
      return new SampleDetails {
                                 SampleType = SelectedSampleType,
                                 SampleMethod = SelectedSampleType == SampleType.Percentage ? SampleMethods.Percentage : SampleMethods.Absolute,
                                 SamplePercentage = value,
                                 AbsoluteValue = value,
                                 SampleSelectionType = selectedFeaturesRadioButton.Checked ? SampleSelectionType.SelectedFeatures : SampleSelectionType.FeatureLayers,
                                 WhereClause = whereClauseTextBox.Text.Trim(),
                                 Breakpoint = (int) breakpointNumericUpDown.Value,
                                 CustomColumnName = (string) identifierComboBox.SelectedItem,
                                 Reviewer = (string) reviewerComboBox.SelectedItem
                               };
    }

    private static CreateSampleRequest CreateRequest(SampleDetails details, string sampleName, params IEsriDatasetDetails[] layers) {
      // The name goes on the object Clone returns, not on details, which every request of a
      // per-layer batch is built from.
      var sampleDetails = details.Clone();
      sampleDetails.SampleName = sampleName;
      return new CreateSampleRequest {SampleDetails = sampleDetails, Layers = layers};
    }
  }
}
