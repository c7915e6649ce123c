/*
 * Forwards model-name lookups to an implementation of the same interface loaded at run time from
 * SelviTix.MMFunctions.dll, so callers need no compile-time reference to that assembly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.MMInterfaces
{
    public class MMModelNameHelper : IMMModelNameHelper
    {
        public MMModelNameHelper()
        {
            // The DLL is looked for in this assembly's own folder; if it is absent, LoadFrom
            // throws in this constructor.
            var assembly = Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SelviTix.MMFunctions.dll"));
            var mmmtype = assembly.GetType("SelviTix.MMFunctions.MMModelNameHelper");
            // If the loaded type doesn't implement IMMModelNameHelper, the as cast leaves _mmm
            // null.
            _mmm = (Activator.CreateInstance(mmmtype) as IMMModelNameHelper);
        }

        private IMMModelNameHelper _mmm;

        public IEnumerable<string> GetModelNames(IObjectClass oc)
        {
            return _mmm.GetModelNames(oc);
        }

        public IEnumerable<string> GetFieldModelNames(IObjectClass oc, IField field)
        {
            return _mmm.GetFieldModelNames(oc, field);
        }
    }
}
