namespace SelviTix.GeoData.RandomSampler.Esri
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Framework;
    using License;
    using Microsoft.VisualBasic;

    /// <summary>
    /// IEsriApplication over an ArcMap application.
    /// </summary>
    public class EsriApplication : IEsriApplication
    {
        private readonly IApplication application;

        public EsriApplication(IApplication application)
        {
            this.application = application;
        }

        public ProductType ProductType
        {
            get { return ProductManager.Instance.ProductType; }
        }

        public string ActiveViewTypeName
        {
            // TypeName gives a COM object's class name, where GetType would give __ComObject.
            get { return Information.TypeName(((IMxDocument)this.application.Document).ActiveView); }
        }
    }
}
