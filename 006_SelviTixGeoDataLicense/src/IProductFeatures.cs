/*
 * Declares one parameterless method that implementers use to turn on a product's features.
 */
namespace SelviTix.GeoData.License
{
    public interface IProductFeatures
    {
        void EnableProductFeatures();
    }
}
