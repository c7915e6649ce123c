namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using System;

    using ViewModels;

    /// <summary>
    /// A parameterless handler used for InvokeStarted and InvokeEnded.
    /// </summary>
    public delegate void ViewModelEventHandler();

    /// <summary>
    /// The base contract for view models. Views use these events for error reports and busy state,
    /// and handlers may run off the UI thread.
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// Fires when model has an error. Fired asynchronously.
        /// </summary>
        event EventHandler<EventArgs<UiUpdateMessage>> ErrorOccured;

        /// <summary>
        /// Fires when model has started any invoke. Fired asynchronously.
        /// </summary>
        event ViewModelEventHandler InvokeStarted;

        /// <summary>
        /// Fires when model has ended any invoke. Fired asynchronously.
        /// </summary>
        event ViewModelEventHandler InvokeEnded;
    }
}
