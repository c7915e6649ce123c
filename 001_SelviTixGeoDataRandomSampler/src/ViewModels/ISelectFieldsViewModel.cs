/*
 * View model that loads field names for given samples and reports them through
 * LoadFieldsCompleted.
 */
using System;
using SelviTix.GeoData.RandomSampler.Domain;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public interface ISelectFieldsViewModel : IViewModel
    {
        event EventHandler<EventArgs<string[]>> LoadFieldsCompleted;

        void LoadFields(SampleDetails[] samples);
    }
}
