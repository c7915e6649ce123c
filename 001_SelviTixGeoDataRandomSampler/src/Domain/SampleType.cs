namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Different sample type (as double number)
    /// </summary>
    public enum SampleType
    {
        /// <summary>
        /// This is separate from SampleMethods; the view shows the member name via ToString.
        /// </summary>
        Percentage = 0,

        AbsoluteValue = 1
    }
}
