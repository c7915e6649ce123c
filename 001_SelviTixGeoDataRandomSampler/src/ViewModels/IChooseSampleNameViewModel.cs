/*
 * View model that checks sample name uniqueness, optionally also against a set of layer names.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public interface IChooseSampleNameViewModel : IViewModel
    {
        bool IsSampleNameUnique(string sampleName);

        bool IsSampleNameUnique(string sampleName, string[] layerNames);
    }
}
