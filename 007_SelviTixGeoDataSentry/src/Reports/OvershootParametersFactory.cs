using SelviTix.GeoData.Sentry.Data.Connectivity;

namespace SelviTix.GeoData.Sentry.Reports
{
    /// <summary>
    /// Report parameters and summary details for an overshoot test: the line ends of TableOne that stop short of or
    /// pass a line of TableTwo (TableOne itself when there is no TableTwo) within the gap tolerance; reported as an
    /// overlap test is.
    /// </summary>
    public class OvershootParametersFactory : OverlapParametersFactory
    {
        public OvershootParametersFactory(OvershootData data)
            : base(data)
        {
        }
    }
}
