/*
 * Describes one field's settings and the programs attached to it; DASubtype.Fields holds these.
 */
using System.Collections.Generic;

namespace SelviTix.MMInterfaces
{
    public class DAField
    {
        /// <summary>
        /// Defaults are visible, editable and nullable, with ClearOnCreate and AllowMassUpdate
        /// false and Programs empty rather than null.
        /// </summary>
        public DAField()
        {
            this.Visible = true;
            this.Editable = true;
            this.AllowNulls = true;
            this.ClearOnCreate = false;
            this.Programs = new List<DAProgram>();
        }

        public string Name { get; set; }
        public bool Visible { get; set; }
        public bool Editable { get; set; }
        public bool AllowNulls { get; set; }
        public bool AllowMassUpdate { get; set; }
        public bool ClearOnCreate { get; set; }
        public List<DAProgram> Programs { get; set; }

    }
}
