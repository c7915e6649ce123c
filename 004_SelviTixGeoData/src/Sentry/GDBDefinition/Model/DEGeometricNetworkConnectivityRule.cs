/*
 * Holds one connectivity rule that XmlSerializer reads from and writes to XML, as a plain property
 * bag with no logic of its own. Most int and bool values are paired with a bool ...Specified flag
 * that the serializer consults. When the flag is false, the value's element is left out on
 * writing; on reading, the flag turns true only when the element was present. RuleID has no such
 * flag and is always written, HelpString is untyped, and JunctionSubtypes is a wrapped list of
 * nested items.
 */
using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEGeometricNetworkConnectivityRule
    {

        /// <summary>
        /// Typed as object, so the serializer adds an xsi:type attribute when it writes a value,
        /// and content read without one does not come back as a string.
        /// </summary>
        private object helpStringField;

        /// <summary>
        /// Unsigned 16-bit, so the element must parse to 0 through 65535 or deserialization fails.
        /// With no Specified companion, it is always written, and a missing element just leaves 0.
        /// </summary>
        private ushort ruleIDField;

        /// <summary>
        /// An absent element and a stored value of 0 look the same here, which is why presence is
        /// tracked in fromClassIDFieldSpecified rather than inferred from the number.
        /// </summary>
        private int fromClassIDField;

        /// <summary>
        /// Backs FromClassIDSpecified; the same value and flag pairing repeats for every int and
        /// bool field below except the array.
        /// </summary>
        private bool fromClassIDFieldSpecified;

        private int fromEdgeSubtypeCodeField;

        private bool fromEdgeSubtypeCodeFieldSpecified;

        private int toClassIDField;

        private bool toClassIDFieldSpecified;

        private int toEdgeSubtypeCodeField;

        private bool toEdgeSubtypeCodeFieldSpecified;

        /// <summary>
        /// defaultJunctionID and defaultJunctionSubtypeCode have separate flags, so either can be
        /// present without the other.
        /// </summary>
        private int defaultJunctionIDField;

        private bool defaultJunctionIDFieldSpecified;

        private int defaultJunctionSubtypeCodeField;

        private bool defaultJunctionSubtypeCodeFieldSpecified;

        /// <summary>
        /// A null array leaves out the whole JunctionSubtypes wrapper element when written;
        /// otherwise each entry becomes a JunctionSubtype child.
        /// </summary>
        private DEGeometricNetworkConnectivityRuleJunctionSubtype[] junctionSubtypesField;

        private int categoryField;

        private bool categoryFieldSpecified;

        private int edgeClassIDField;

        private bool edgeClassIDFieldSpecified;

        private int edgeSubtypeCodeField;

        private bool edgeSubtypeCodeFieldSpecified;

        private int junctionClassIDField;

        private bool junctionClassIDFieldSpecified;

        private int subtypeCodeField;

        private bool subtypeCodeFieldSpecified;

        /// <summary>
        /// A false value here can still be written explicitly, because isDefaultFieldSpecified, not
        /// the value, decides whether the element appears.
        /// </summary>
        private bool isDefaultField;

        private bool isDefaultFieldSpecified;
        /// <remarks/>
        public object HelpString
        {
            get
            {
                return this.helpStringField;
            }
            set
            {
                this.helpStringField = value;
            }
        }

        /// <remarks/>
        public ushort RuleID
        {
            get
            {
                return this.ruleIDField;
            }
            set
            {
                this.ruleIDField = value;
            }
        }

        /// <remarks/>
        public int FromClassID
        {
            get
            {
                return this.fromClassIDField;
            }
            // Assigning a value here does not set FromClassIDSpecified, so callers building a rule
            // must set that flag to true as well or the value is dropped when serialized.
            set
            {
                this.fromClassIDField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FromClassIDSpecified
        {
            // Example: setting FromClassID to 12 but leaving this flag false writes no FromClassID
            // element, so reading that output back gives FromClassID 0 with this flag false.
            get
            {
                return this.fromClassIDFieldSpecified;
            }
            // Set to false to omit FromClassID from output even when a nonzero value is stored;
            // after deserialization it reports whether the element was in the input.
            set
            {
                this.fromClassIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int FromEdgeSubtypeCode
        {
            get
            {
                return this.fromEdgeSubtypeCodeField;
            }
            set
            {
                this.fromEdgeSubtypeCodeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FromEdgeSubtypeCodeSpecified
        {
            get
            {
                return this.fromEdgeSubtypeCodeFieldSpecified;
            }
            set
            {
                this.fromEdgeSubtypeCodeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int ToClassID
        {
            get
            {
                return this.toClassIDField;
            }
            // As with FromClassID, pair this with ToClassIDSpecified set to true; the same holds
            // for the setter of every flagged value in this class.
            set
            {
                this.toClassIDField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ToClassIDSpecified
        {
            get
            {
                return this.toClassIDFieldSpecified;
            }
            set
            {
                this.toClassIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int ToEdgeSubtypeCode
        {
            get
            {
                return this.toEdgeSubtypeCodeField;
            }
            set
            {
                this.toEdgeSubtypeCodeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ToEdgeSubtypeCodeSpecified
        {
            get
            {
                return this.toEdgeSubtypeCodeFieldSpecified;
            }
            set
            {
                this.toEdgeSubtypeCodeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int DefaultJunctionID
        {
            get
            {
                return this.defaultJunctionIDField;
            }
            set
            {
                this.defaultJunctionIDField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool DefaultJunctionIDSpecified
        {
            get
            {
                return this.defaultJunctionIDFieldSpecified;
            }
            set
            {
                this.defaultJunctionIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int DefaultJunctionSubtypeCode
        {
            get
            {
                return this.defaultJunctionSubtypeCodeField;
            }
            set
            {
                this.defaultJunctionSubtypeCodeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool DefaultJunctionSubtypeCodeSpecified
        {
            get
            {
                return this.defaultJunctionSubtypeCodeFieldSpecified;
            }
            set
            {
                this.defaultJunctionSubtypeCodeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("JunctionSubtype", IsNullable = false)]
        public DEGeometricNetworkConnectivityRuleJunctionSubtype[] JunctionSubtypes
        {
            // Returns the stored array itself, so changes to its elements made through the
            // caller's reference affect this rule.
            get
            {
                return this.junctionSubtypesField;
            }
            // IsNullable = false on the item attribute means null entries in the array are skipped
            // on writing instead of appearing as nil elements.
            set
            {
                this.junctionSubtypesField = value;
            }
        }

        /// <remarks/>
        public int Category
        {
            // Reads 0 when the element was absent, so check CategorySpecified before treating this
            // as a real category.
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool CategorySpecified
        {
            get
            {
                return this.categoryFieldSpecified;
            }
            set
            {
                this.categoryFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int EdgeClassID
        {
            get
            {
                return this.edgeClassIDField;
            }
            set
            {
                this.edgeClassIDField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool EdgeClassIDSpecified
        {
            get
            {
                return this.edgeClassIDFieldSpecified;
            }
            set
            {
                this.edgeClassIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int EdgeSubtypeCode
        {
            get
            {
                return this.edgeSubtypeCodeField;
            }
            set
            {
                this.edgeSubtypeCodeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool EdgeSubtypeCodeSpecified
        {
            get
            {
                return this.edgeSubtypeCodeFieldSpecified;
            }
            set
            {
                this.edgeSubtypeCodeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int JunctionClassID
        {
            get
            {
                return this.junctionClassIDField;
            }
            set
            {
                this.junctionClassIDField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool JunctionClassIDSpecified
        {
            get
            {
                return this.junctionClassIDFieldSpecified;
            }
            set
            {
                this.junctionClassIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int SubtypeCode
        {
            get
            {
                return this.subtypeCodeField;
            }
            set
            {
                this.subtypeCodeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool SubtypeCodeSpecified
        {
            get
            {
                return this.subtypeCodeFieldSpecified;
            }
            set
            {
                this.subtypeCodeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool IsDefault
        {
            get
            {
                return this.isDefaultField;
            }
            // Setting true here without also setting IsDefaultSpecified leaves the element out of
            // the output, so a reader of that XML sees false.
            set
            {
                this.isDefaultField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IsDefaultSpecified
        {
            get
            {
                return this.isDefaultFieldSpecified;
            }
            // Because of XmlIgnore, this flag never appears as an element of its own; it only
            // decides whether IsDefault is written.
            set
            {
                this.isDefaultFieldSpecified = value;
            }
        }
    }


}
