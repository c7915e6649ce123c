/*
 * Parameterless and single-argument callback delegate types for view models.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public delegate void ViewModelDelegate();

    public delegate void ViewModelDelegate<T>(T argument);
}
