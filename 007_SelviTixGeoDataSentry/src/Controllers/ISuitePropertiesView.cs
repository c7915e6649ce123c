namespace SelviTix.GeoData.Sentry.Controllers
{
    /// <summary>
    /// The suite properties form, told when the suite's last-modified time changes.
    /// </summary>
    public interface ISuitePropertiesView
    {
        void UpdateLastModified();
    }
}
