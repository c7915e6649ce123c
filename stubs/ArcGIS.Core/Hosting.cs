// Stand-in for the ArcGIS Pro SDK's host start-up (ArcGIS.Core.Hosting). Starting the host needs a licensed
// ArcGIS Pro installation, which is not here: Initialize always refuses. Licence checks stay in force.
namespace ArcGIS.Core.Hosting
{
    public static class Host
    {
        public static void Initialize() =>
            throw new InvalidOperationException("ArcGIS Pro could not be initialized: no licensed ArcGIS Pro installation is available.");
    }
}
