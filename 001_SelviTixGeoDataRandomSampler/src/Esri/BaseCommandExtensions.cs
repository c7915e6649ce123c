namespace SelviTix.GeoData.RandomSampler.Esri
{
    using ESRI.ArcGIS.ADF.BaseClasses;
    using ESRI.ArcGIS.Framework;
    using Properties;

    /// <summary>
    /// What a command built on ESRI's BaseCommand reads from its surroundings: its texts from the assembly's
    /// resources and the application it runs in.
    /// </summary>
    public static class BaseCommandExtensions
    {
        /// <summary>
        /// The text stored under the key in the assembly's resources; null when there is none.
        /// </summary>
        public static string WrapResourcesString(this BaseCommand command, string resourceKey)
        {
            return Resources.ResourceManager.GetString(resourceKey, Resources.Culture);
        }

        /// <summary>
        /// The running application (ArcMap's AppRef singleton) as an IEsriApplication.
        /// </summary>
        public static object GetEsriApplication(this BaseCommand command)
        {
            return new EsriApplication(new AppRefClass());
        }
    }
}
