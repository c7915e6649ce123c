/*
 * View model contract for editing one sample in a grid. Grid edits are passed in as DataTables,
 * and outcomes come back only through events carrying the loaded or saved Sample, the saved
 * SampleErrors, or an errors DataTable.
 */
using System;
using System.Data;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using SelviTix.GeoData.RandomSampler.Domain;

    public interface IRandomSampleGridViewModel : IViewModel
    {
        event EventHandler<EventArgs<Sample>> LoadSampleDone;

        event EventHandler<EventArgs<Sample>> SaveSampleDone;

        event EventHandler<EventArgs<SampleErrors>> SaveSampleErrorsDone;

        event EventHandler<EventArgs<DataTable>> LoadErrorsDone;

        void LoadSample(int sampleId);

        void UnLoadSample();

        void SaveSample(DataTable sampleDataSet);

        void SaveSampleErrors(DataTable sampleErrors);
    }
}
