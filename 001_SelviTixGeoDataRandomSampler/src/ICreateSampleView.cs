namespace SelviTix.GeoData.RandomSampler
{
    /// <summary>
    /// Read SampleCreated only after ShowDialog has returned.
    /// </summary>
    public interface ICreateSampleView
    {
        /// <summary>
        /// Displays as a dialog box.
        /// </summary>
        void ShowDialog();

        /// <summary>
        /// If true, then sample creation succeeded; otherwise the sample creation either failed, or the operation
        /// was cancelled.
        /// </summary>
        bool SampleCreated { get; }
    }
}
