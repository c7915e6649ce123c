/*
 * View model contract for managing stored samples. Load returns nothing and reports a sortable
 * list of sample view objects and the reviewer names through its two events. Delete, update,
 * export and unlock each act on chosen samples or a sample id.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using System;
    using System.Collections.Generic;

    using global::SelviTix.GeoData.RandomSampler.Domain;

    public interface IManageSamplesViewModel : IViewModel
    {
        event EventHandler<EventArgs<SortableBindingList<SampleDetailsViewObject>>> LoadSampleNamesDone;

        event EventHandler<EventArgs<string[]>> LoadReviewersDone;

        void Load();

        void DeleteSamples(ICollection<SampleDetails> sampleDetailsToDelete);

        void ExportSample(ExportDetails exportDetails);

        void UpdateSamples(ICollection<SampleDetails> sampleDetailsToUpdate);

        void UnlockSample(int sampleId);
    }
}
