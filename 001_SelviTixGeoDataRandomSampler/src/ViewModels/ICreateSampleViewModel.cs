/*
 * View model contract for creating samples. Load and CreateSamples return nothing, so their
 * results arrive only through the events: dataset items, AQL values, reviewers and each completed
 * create request. Callers therefore subscribe before calling them.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using System;
    using System.Collections.Generic;

    using global::SelviTix.GeoData.RandomSampler.Domain;

    public interface ICreateSampleViewModel : IViewModel
    {
        event EventHandler<EventArgs<UiItem<IEsriDatasetDetails>[]>> DataSetsLoadComplete;

        event EventHandler<EventArgs<string[]>> AqlValuesLoadComplete;

        event EventHandler<EventArgs<string[]>> ReviewersLoadComplete;

        event EventHandler<EventArgs<CreateSampleRequest>> CreateComplete;

        void Load();

        void CreateSamples(params CreateSampleRequest[] requests);

        bool IsSampleNameUnique(string sampleName);

        string[] GetCommonFields(IList<IEsriDatasetDetails> detailses);
    }
}
