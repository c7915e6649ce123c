/*
 * Describes one subtype, keyed by its integer Code, with its per-field settings and its own
 * programs.
 */
using System.Collections.Generic;

namespace SelviTix.MMInterfaces
{
    public class DASubtype
    {
        /// <summary>
        /// Both lists start empty, not null.
        /// </summary>
        public DASubtype()
        {
            this.Fields = new List<DAField>();
            this.Programs = new List<DAProgram>();
        }

        public int Code { get; set; }
        public List<DAField> Fields { get; set; }
        public List<DAProgram> Programs { get; set; }
    }
}
