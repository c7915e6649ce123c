/*
 * Holds an object class's display field and its subtypes, as returned by
 * IMMPropertiesHelper.GetProperties.
 */
using System.Collections.Generic;

namespace SelviTix.MMInterfaces
{
    public class DAObjectClass
    {
        public DAObjectClass()
        {
            this.Subtypes = new List<DASubtype>();
        }

        public string DisplayField { get; set; }
        public List<DASubtype> Subtypes { get; set; }
    }
}
