namespace SelviTix.GeoData.Sentry.Ui.SelectionControls
{
    /// <summary>
    /// The choice made in a connect dialog: what the caller hands to GeodatabaseManager.Connect.
    /// </summary>
    public interface IConnectForm
    {
        string ConnectionString { get; }

        string DbUser { get; }
    }
}
