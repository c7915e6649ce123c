/*
 * Describes one program attached to a field or subtype, identified by UID and name and tagged with
 * its kind.
 */
using System;

namespace SelviTix.MMInterfaces
{
    public class DAProgram
    {
        /// <summary>
        /// Explicit numbers fix each kind's integer value, so reordering members keeps them.
        /// </summary>
        public enum ProgramType
        {
            FeatureCreate = 0,
            FeatureUpdate = 1,
            CustomFieldEditor = 2,
            FieldValidationRule = 3,
            ValidationRule = 4,
            FeatureDelete = 5,
            Abandon = 6
        }

        public string UID { get; set; }
        public string Name { get; set; }
        public bool UnknownName { get; set; }
        public ProgramType Type { get; set; }
    }
}
