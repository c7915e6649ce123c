/*
 * Base for view models: it opens the sampler workspace, checks the license against it, and runs
 * operations with start and end notification and error reporting. InvokeMethod raises
 * InvokeStarted, runs the delegate, then raises InvokeEnded. If the delegate throws, InvokeEnded
 * is still raised and the exception becomes an ErrorOccured event. Exceptions from the start and
 * end handlers are logged and swallowed.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using SelviTix.Desktop;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.GeoData.RandomSampler.License;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    internal abstract class ViewModel : IViewModel
    {
        #region Public constants

        /// <summary>
        /// The {0} placeholder is filled with the caught exception's message.
        /// </summary>
        public const string UnhandledExceptionMessage =
            "Unhandled exception occured during operation. Message: {0}";

        #endregion

        #region Constructor

        protected ViewModel(IApplication app)
        {
            Application = app;
            FeatureWorkspace = new RandomSamplerWorkspaceFactory().Create(app);

            // If the license does not support the opened workspace, construction fails and no
            // derived view model is created.
            if(!ProductManager.Instance.IsWorkspaceSupportedWithLicense((ESRI.ArcGIS.Geodatabase.IWorkspace)FeatureWorkspace.Workspace))
            {                
                throw new LhLicenseException("License does not support SDE Datasets.  Please upgrade license to support SDE connections.");
            }
        }

        /// <summary>
        /// Leaves Application and FeatureWorkspace null for derived parameterless constructors.
        /// </summary>
        protected ViewModel()
        {            
        }

        #endregion
        
        #region IViewModel Members

        public event EventHandler<EventArgs<UiUpdateMessage>> ErrorOccured;
        public event ViewModelEventHandler InvokeStarted;
        public event ViewModelEventHandler InvokeEnded;

        #endregion

        protected IApplication Application
        {
            get;
            private set;
        }

        protected IRandomSamplerWorkspace FeatureWorkspace
        {
            get;
            private set;
        }

        protected void InvokeErrorOccured(EventArgs<UiUpdateMessage> e)
        {
            // With no subscriber the error is dropped without any logging.
            if (ErrorOccured != null)
            {
                ErrorOccured(this, e);
            }
        }
        
        /// <summary>
        /// A null delegate does nothing and raises no events. On an exception, Ended runs before
        /// the error is raised, so a listener sees the end before the error.
        /// </summary>
        protected void InvokeMethod(ViewModelDelegate viewModelDelegate)
        {
            if(viewModelDelegate != null)
            {
                try
                {
                    Started();
                    viewModelDelegate();
                    Ended();
                } 
                catch (LhException e)
                {
                    Ended();
                    // LhException messages are shown as they are; all other exceptions are wrapped
                    // in UnhandledExceptionMessage.
                    this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>{
                        Data = new UiUpdateMessage(e.Message, e)
                    });
                }
                catch (Exception e)
                {
                    Ended();
                    this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>
                    {
                        Data = new UiUpdateMessage(String.Format(UnhandledExceptionMessage, e.Message), e)
                    });
                }
            }
        }
        
        /// <summary>
        /// The same flow as the parameterless overload, with the argument passed to the delegate.
        /// </summary>
        protected void InvokeMethod<T>(ViewModelDelegate<T> viewModelDelegate, T argument)
        {
            if(viewModelDelegate != null)
            {
                try
                {
                    Started();
                    viewModelDelegate(argument);
                    Ended();
                }
                catch (LhException e)
                {
                    Ended();
                    this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>
                    {
                        Data = new UiUpdateMessage(e.Message, e)
                    });
                }  
                catch (Exception e)
                {
                    Ended();
                    this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>
                    {
                        Data = new UiUpdateMessage(String.Format(UnhandledExceptionMessage, e.Message), e)
                    });
                }              
            }
        }

        /// <summary>
        /// Catching here keeps a failing InvokeStarted handler from stopping the operation or being
        /// reported as its error.
        /// </summary>
        private void Started()
        {
            try
            {
                if (InvokeStarted != null)
                {
                    InvokeStarted();
                }
            } 
            catch(Exception e)
            {
                RandomSamplerLogger.Instance.Error(
                        "Exception caught in ViewModel.Started", 
                        e);
            }
        }

        /// <summary>
        /// Because Ended catches its own exceptions, calling it inside the catch blocks cannot hide
        /// the original error.
        /// </summary>
        private void Ended()
        {
            try
            {
                if (InvokeEnded != null)
                {
                    InvokeEnded();
                }
            }
            catch (Exception e)
            {
                RandomSamplerLogger.Instance.Error(
                        "Exception caught in ViewModel.Ended",
                        e);
            }
        }
    }
}
