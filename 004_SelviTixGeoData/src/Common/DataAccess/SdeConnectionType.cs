/*
 * SDE database backends: None, SqlServer or Oracle.
 */
namespace SelviTix.GeoData.Common.DataAccess
{
    public enum SdeConnectionType
    {
        None, 
        SqlServer, 
        Oracle
    }
}
