/*
 * Enumerates Oracle, SQL Server, personal and file geodatabases, plus Unknown.
 */
namespace SelviTix.Desktop.Map.Util
{
    public enum GeodatabaseType
    {
        Oracle,
        SqlServer,
        Personal,
        File,
        Unknown
    }
}
