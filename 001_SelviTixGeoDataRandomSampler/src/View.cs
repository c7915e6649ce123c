/*
 * A generic helper that ties a form to a view model by subscribing to its error and invoke events.
 * It shows the wait cursor while the model works and logs and shows any reported error. The
 * invokeStarted flag lets repeated start or end calls do nothing, so nested starts don't stack.
 */
using System;
using System.Windows.Forms;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler
{
    public class View<T> where T : IViewModel
    {
        private readonly Form parentForm;
        bool invokeStarted;
        T viewModel;

        internal View(Form parentForm)
        {
            this.parentForm = parentForm;
        }

        internal View(Form parentForm, T viewModel)
        {
            this.parentForm = parentForm;
            this.ViewModel = viewModel;
        }
        
        /// <summary>
        /// Each assignment subscribes the three handlers on the given model.
        /// </summary>
        internal T ViewModel 
        { 
            set
            {
                this.viewModel = value;
                viewModel.ErrorOccured += ViewModelErrorOccuredHandler;
                viewModel.InvokeStarted += InvokeStartedHandler;
                viewModel.InvokeEnded += InvokeEndedHandler;
            }
            get { return viewModel; }
        }
        /// <summary>
        /// Sets the wait cursor only on the first call; later calls do nothing until InvokeEnd.
        /// </summary>
        internal void InvokeStart()
        {
            if (!invokeStarted)
            {
                Cursor.Current = Cursors.WaitCursor;
                invokeStarted = true;
            }
        }
        private void InvokeStartedHandler()
        {
            InvokeStart();
        }
        internal void InvokeEnd()
        {
            if (invokeStarted)
            {
                Cursor.Current = Cursors.Default;
                invokeStarted = false;
            }
        }
        private void InvokeEndedHandler()
        {
            InvokeEnd();
        }
        void ViewModelErrorOccuredHandler(object sender, EventArgs<UiUpdateMessage> e)
        {
            UpdateStatus(e.Data);
        }
        /// <summary>
        /// Restores the cursor first so the message is not shown under a busy cursor. It logs only
        /// when an exception is attached, but shows the message every time.
        /// </summary>
        internal void UpdateStatus(UiUpdateMessage e)
        {
            InvokeEnd();

            if (e.Exception != null)
            {
                RandomSamplerLogger.Instance.Error(e.UiMessage, e.Exception);
            }

            UiManager.ShowUiMessage(e.UiMessage);
        }
        internal bool ViewModelErrorOccured
        {
            get;
            set;
        }
    }
}
