/*
 * Lists the geodatabase kinds the data layer handles: Sde, PersonalGdb, File.
 */
namespace SelviTix.GeoData.Common.DataAccess
{
    public enum GeodatabaseType
    {
        Sde,
        PersonalGdb,
        File
    }
}
