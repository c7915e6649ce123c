using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    /// <summary>
    /// Reports a message to the user where no form is at hand: the exception, if any, is logged and
    /// the message is shown.
    /// </summary>
    public class UiUpdateHandler
    {
        public void InvokeMessage(UiUpdateMessage message)
        {
            if (message.Exception != null)
            {
                RandomSamplerLogger.Instance.Error(message.UiMessage, message.Exception);
            }

            UiManager.ShowUiMessage(message.UiMessage);
        }

        public void ViewModelErrorOccuredHandler(object sender, EventArgs<UiUpdateMessage> e)
        {
            InvokeMessage(e.Data);
        }
    }
}
