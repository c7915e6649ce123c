/*
 * Export kinds: a details export and a management view export.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public enum ExportType
    {
        Details = 0,

        ManagementView = 1
    }
}
