namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using System;

    /// <summary>
    /// Event arguments carrying a single data value.
    /// </summary>
    /// <typeparam name="T">Type of the carried data</typeparam>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// Raisers set Data in an object initializer; until then it is default(T).
        /// </summary>
        public T Data { get; set; }
    }
}
