using SelviTix.GeoData.RandomSampler.License;

namespace SelviTix.GeoData.RandomSampler.Commands
{
    /// <summary>
    /// Base of the Random Sampler commands: a command is enabled only while the registered licence
    /// gives a valid product type.
    /// </summary>
    public abstract class AbstractLicenseCommand
    {
        public virtual bool Enabled
        {
            get { return ProductManager.Instance.IsProductTypeValid; }
        }
    }
}
