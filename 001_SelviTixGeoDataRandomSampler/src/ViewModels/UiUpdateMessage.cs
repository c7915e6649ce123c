using System;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public class UiUpdateMessage
    {
        public UiUpdateMessage(string uiMessage, Exception exception)
        {
            Exception = exception;
            UiMessage = uiMessage;
        }

        /// <summary>
        /// Leaves Exception null, which makes ErrorOccured return false.
        /// </summary>
        public UiUpdateMessage(string uiMessage)
        {
            UiMessage = uiMessage;
        }

        #region Public Members

        /// <summary>
        /// True when Exception is not null, which is the case for messages built with an exception.
        /// </summary>
        public bool ErrorOccured
        {
            get { return Exception != null; }
        }

        public Exception Exception
        {
            get;
            private set;
        }

        public String UiMessage
        {
            get;
            private set;
        }

        #endregion
    }
}
