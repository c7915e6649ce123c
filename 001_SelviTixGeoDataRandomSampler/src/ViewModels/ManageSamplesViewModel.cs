/*
 * A view model for the sample management screen. It loads the configured reviewers and all sample
 * details and hands both to subscribers through events. It also deletes samples, exports them,
 * changes their reviewer and unlocks them through repositories. Each public action except
 * UnlockSample passes a private worker method to the base class's InvokeMethod. Deleting or
 * updating reloads the sample list afterwards, so subscribers get the new state. Loading only
 * happens for events that have a subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Reports;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    internal class ManageSamplesViewModel : ViewModel, IManageSamplesViewModel
    {
        /// <summary>
        /// Backing delegate for LoadSampleNamesDone. LoadSamples checks it for null and skips the
        /// repository query entirely when nobody has subscribed.
        /// </summary>
        private EventHandler<EventArgs<SortableBindingList<SampleDetailsViewObject>>> loadSampleNamesDone;
        private EventHandler<EventArgs<string[]>> loadReviewersDone;
 
        public event EventHandler<EventArgs<SortableBindingList<SampleDetailsViewObject>>> LoadSampleNamesDone
        {
            add { loadSampleNamesDone += value; }
            remove { loadSampleNamesDone -= value; }
        }

        public event EventHandler<EventArgs<string[]>> LoadReviewersDone
        {
            add { loadReviewersDone += value; }
            remove { loadReviewersDone -= value; }
        }

        /// <summary>
        /// Builds both repositories on the base class's FeatureWorkspace. The cast of
        /// application.Document to IMxDocument throws InvalidCastException for any other document
        /// type. The export factory is bound to that document's focus map.
        /// </summary>
        internal ManageSamplesViewModel(IApplication application)
            : base(application)
        {
            SampleDetailsRepository = new SampleDetailsRepository(FeatureWorkspace);
            SampleRepository = new SampleRepository(FeatureWorkspace);
            var document = (ESRI.ArcGIS.ArcMapUI.IMxDocument)application.Document;
            ExporterFactory = new ReportExporterFactory(new EsriDatasetRepository(document.FocusMap));
        }

        // constructor for unit testing purposes
        internal ManageSamplesViewModel()
        { }

        /// <summary>
        /// These are settable so a test built with the parameterless constructor can inject its own
        /// implementations, which stay null otherwise.
        /// </summary>
        internal ISampleDetailsRepository SampleDetailsRepository { get; set; }
        internal ISampleRepository SampleRepository { get; set; }
        internal IReportExporterFactory ExporterFactory { get; set; }

        public void Load()
        {
            InvokeMethod(LoadDo);
        }

        public void DeleteSamples(ICollection<SampleDetails> sampleDetailsToDelete)
        {
            InvokeMethod(DeleteSampleDo, sampleDetailsToDelete);
        }

        public void ExportSample(ExportDetails exportDetails)
        {
            InvokeMethod(ExportSampleDo, exportDetails);
        }

        public void UpdateSamples(ICollection<SampleDetails> sampleDetailsToUpdate)
        {
            InvokeMethod(SaveDo, sampleDetailsToUpdate);
        }

        /// <summary>
        /// Runs directly rather than through InvokeMethod. A sample that is not locked is left
        /// untouched.
        /// </summary>
        public void UnlockSample(int sampleId)
        {
            var sampleDetails = SampleDetailsRepository.GetDetailsById(sampleId);
            if (sampleDetails.IsLocked)
            {
                SampleDetailsRepository.Unlock(sampleDetails);
            }
        }

        /// <summary>
        /// Reviewers go out before samples, so a view can fill its reviewer choices before it binds
        /// sample rows that refer to them.
        /// </summary>
        private void LoadDo()
        {
            LoadReviewers();
            LoadSamples();
        }

        private void LoadSamples()
        {
            if (loadSampleNamesDone != null)
            {
                var sampleDetails = SampleDetailsRepository.GetAll();
                // The reviewer is cleared only on these in-memory objects; nothing is saved back
                // here.
                ValidateReviewers(sampleDetails);
                var samples = new SortableBindingList<SampleDetailsViewObject>();
                foreach (var i in sampleDetails)
                {
                    samples.Add(new SampleDetailsViewObject(i));
                }
                loadSampleNamesDone(this, new EventArgs<SortableBindingList<SampleDetailsViewObject>> { Data = samples});
            }
        }

        /// <summary>
        /// For example, with configured reviewers {"A","B"}, a sample assigned "C" gets an empty
        /// Reviewer.
        /// </summary>
        private static void ValidateReviewers(IEnumerable<SampleDetails> samples)
        {
            // if the reviewer assigned to a sample has since been removed - remove the reviewer from the sample

            foreach (var sample in samples)
            {
                if (!RandomSamplerConfig.Instance.Reviewers.Contains(sample.Reviewer))
                {
                    sample.Reviewer = String.Empty;
                }
            }            
        }

        private void LoadReviewers()
        {
            if (loadReviewersDone != null)
            {
                var reviewers = RandomSamplerConfig.Instance.Reviewers;
                var reviewersAndEmptyEntry = new List<string>();
                // The empty entry at index 0 stands for "no reviewer" and matches the String.Empty
                // that ValidateReviewers assigns; for example, {"A","B"} becomes {"", "A", "B"}.
                reviewersAndEmptyEntry.Add(String.Empty);
                reviewersAndEmptyEntry.AddRange(reviewers);
                loadReviewersDone(this, new EventArgs<string[]>{ Data = reviewersAndEmptyEntry.ToArray()});
            }
        }

        /// <summary>
        /// A sample whose lock cannot be taken is skipped without any report. The list is reloaded
        /// once after the whole batch.
        /// </summary>
        private void DeleteSampleDo(ICollection<SampleDetails> sampleDetailsToDelete)
        {
            foreach (var samples in sampleDetailsToDelete)
            {
                if (SampleRepository.TryLock(samples))
                {
                    SampleRepository.Delete(samples);
                }
            }
            LoadSamples();
        }

        private void ExportSampleDo(ExportDetails details)
        {
            // Select is lazy, so each GetSampleById call happens at ToArray below. Samples come
            // out in the order of SampleIds.
            var samples = details.SampleIds.Select(sampleid => SampleRepository.GetSampleById(sampleid));
            var exporter = ExporterFactory.Create(details.ExportType);
            exporter.Export(details.Path, samples.ToArray(), details.AdditionalFields);
        }

        /// <summary>
        /// Only Reviewer is copied onto a freshly read copy from the repository, so any other
        /// changes on the passed objects are ignored. Samples whose lock cannot be taken keep their
        /// stored reviewer.
        /// </summary>
        private void SaveDo(ICollection<SampleDetails> samplesToUpdate)
        {
            foreach (var sample in samplesToUpdate)
            {
                var savedSample = SampleDetailsRepository.GetDetailsById(sample.SampleId);
                if (SampleDetailsRepository.TryLock(savedSample))
                {
                    savedSample.Reviewer = sample.Reviewer;
                    SampleDetailsRepository.Save(savedSample);
                    SampleDetailsRepository.Unlock(savedSample);
                }
            }
            LoadSamples();
        }
    }
}
