/*
 * Does the same run-time delegation as MMModelNameHelper, for properties: the constructor loads
 * SelviTix.MMFunctions.dll from this assembly's folder, and each GetProperties call goes to its
 * MMPropertiesHelper.
 */
using System;
using System.Reflection;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.MMInterfaces
{
    public class MMPropertiesHelper : IMMPropertiesHelper
    {
        public MMPropertiesHelper()
        {
            var assembly = Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SelviTix.MMFunctions.dll"));
            var pmtype = assembly.GetType("SelviTix.MMFunctions.MMPropertiesHelper");
            // If the loaded type doesn't implement IMMPropertiesHelper, the as cast leaves _pm
            // null.
            _pm = (Activator.CreateInstance(pmtype) as IMMPropertiesHelper);
        }

        private IMMPropertiesHelper _pm;

        public DAObjectClass GetProperties(IObjectClass oc)
        {
            return _pm.GetProperties(oc);
        }
    }
}
