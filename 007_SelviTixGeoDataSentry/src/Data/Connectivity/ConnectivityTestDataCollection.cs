namespace SelviTix.GeoData.Sentry.Data.Connectivity;

/// <summary>
/// The connectivity tests a network generator collects before adding them to a suite.
/// </summary>
[Serializable]
public class ConnectivityTestDataCollection : List<ConnectivityTestData>
{
}
