/*
 * Shows the product's about box from an ArcGIS command. The constructor fills the base command's
 * category, caption, message and tooltip from settings and resources, and each click opens a modal
 * about form describing the running assembly and the host application.
 */
namespace SelviTix.GeoData.RandomSampler
{
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Esri;
    using ESRI.ArcGIS.ADF.BaseClasses;
    using UI;

    // Command that wraps an about box in ArcGIS.
    // The ProgId is the one the Random Sampler menu places.
    [ProgId("SelviTix.GeoData.RandomSampler.Commands.AboutCommand")]
    public class AboutCommand : BaseCommand
    {
        public AboutCommand()
        {
            this.m_category = Settings.Default.ProductName;
            this.m_caption = Settings.Default.AboutCommandName; ;

            this.m_message = this.WrapResourcesString("Controls_ActiveCommandManager_EnableAll");
            this.m_toolTip = this.WrapResourcesString("AboutToolTip");
        }

        public override void OnClick()
        {
            var asm = Assembly.GetExecutingAssembly();
            var app = this.GetEsriApplication() as IEsriApplication;
            // The form gets the executing assembly, the product description after a line break,
            // and the host's product type and active view; using disposes it once the modal dialog
            // closes.
            using (var aboutForm = new SelviTixAboutForm(asm, null, "\r\n" + Settings.Default.ProductExtensionDescription)
            {
                ProductType = app.ProductType,
                CurrentExtension = this.GetType().Name,
                ActiveViewName = app.ActiveViewTypeName,
            })
            {
                aboutForm.ShowDialog();
            }
        }
    }
}
