/*
 * Wraps a list of DAProgram objects that starts empty.
 */
using System.Collections.Generic;

namespace SelviTix.MMInterfaces
{
    public class DARelationshipClass
    {
        public DARelationshipClass()
        {
            // Callers can add right away; the public setter can still replace or null it.
            Programs = new List<DAProgram>();
        }

        public List<DAProgram> Programs { get; set; }
    }
}
