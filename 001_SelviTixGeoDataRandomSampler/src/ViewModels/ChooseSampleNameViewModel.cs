/*
 * Checks whether a sample name is unique and turns any repository failure into an ErrorOccured
 * event instead of an exception. The view model builds its own sample repository on the workspace
 * that the base ViewModel constructor opens. So that constructor's license check runs before the
 * repository exists.
 */
using System;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.Domain;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    internal class ChooseSampleNameViewModel : ViewModel, IChooseSampleNameViewModel
    {
        /// <summary>
        /// Bound to the base class's FeatureWorkspace, so it can only be created after the base
        /// constructor has set that workspace.
        /// </summary>
        private readonly ISampleRepository sampleRepository;

        internal ChooseSampleNameViewModel(IApplication application) : base(application)
        {
            this.sampleRepository = new SampleRepository(FeatureWorkspace);
        }
        
        #region IChooseSampleNameViewModel Members

        public bool IsSampleNameUnique(string sampleName)
        {
            // Starts as false, so a failed lookup reports the name as not unique rather than
            // throwing.
            var isUnique = false;

            try
            {
                isUnique = this.sampleRepository.IsSampleNameUnique(sampleName);
            }
            catch(Exception e)
            {
                // The message carries the exception, so ErrorOccured on it is true; with no
                // subscribers the failure is silent and false is returned.
                this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>
                {
                    Data = new UiUpdateMessage("Failed determining if sample name is unique.", e)
                });
            }

            return isUnique;
        }

        public bool IsSampleNameUnique(string sampleName, string[] layerNames)
        {
            var isUnique = false;

            try
            {
                // Makes the same repository check and uses the same false-on-failure handling as
                // the single-argument overload.
                isUnique = this.sampleRepository.IsSampleNameUnique(sampleName);
            }
            catch (Exception e)
            {
                this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>
                {
                    Data = new UiUpdateMessage("Failed determining if sample name is unique.", e)
                });
            }

            return isUnique;
        }

        #endregion
    }
}
