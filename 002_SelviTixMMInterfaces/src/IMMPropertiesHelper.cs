/*
 * Declares one call that turns an object class into a DAObjectClass.
 */
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.MMInterfaces
{
    public interface IMMPropertiesHelper
    {
        DAObjectClass GetProperties(IObjectClass oc);
    }
}
