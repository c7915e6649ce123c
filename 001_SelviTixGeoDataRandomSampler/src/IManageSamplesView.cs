/*
 * View contract exposing the id of the currently selected sample.
 */
namespace SelviTix.GeoData.RandomSampler
{
    public interface IManageSamplesView
    {
        int SelectedSampleId { get; }
    }
}
