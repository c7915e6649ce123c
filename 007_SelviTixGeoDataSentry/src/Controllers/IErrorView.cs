namespace SelviTix.GeoData.Sentry.Controllers
{
    /// <summary>
    /// A view that shows the errors of its controller.
    /// </summary>
    public interface IErrorView
    {
        void Error(string message);
    }
}
