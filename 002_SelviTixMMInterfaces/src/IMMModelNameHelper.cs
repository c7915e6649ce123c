/*
 * Declares model-name lookups for an object class and for one of its fields.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.MMInterfaces
{
    public interface IMMModelNameHelper
    {
        IEnumerable<string> GetModelNames(IObjectClass oc);
        IEnumerable<string> GetFieldModelNames(IObjectClass oc, IField field);
    }
}
