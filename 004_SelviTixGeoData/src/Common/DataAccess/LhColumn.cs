/*
 * Describes one table column by its name and field type, and collects the domains that its
 * subtypes assign to it. Columns sort by name and compare equal when their names match, ignoring
 * case in the current culture.
 */
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Common.DataAccess
{
    /// <summary>
    /// Contains :
    ///     column name
    ///     field
    ///     subtype
    ///     domain of the subtype
    /// </summary>
    public class LhColumn : IComparable
    {
        private string name;
        private readonly bool isNumeric;
        private readonly ArcGIS.Core.Data.FieldType fieldType;
        /// <summary>
        /// Starts empty; entries are added from outside through the returned list or by replacing
        /// it.
        /// </summary>
        private List<SubtypedDomain> subtypedDomains = new List<SubtypedDomain>();

        public LhColumn(string name, ArcGIS.Core.Data.FieldType fieldType)
        {
            this.name = name;
            this.fieldType = fieldType;
            // Computed once from the field type given here; only SmallInteger, Integer and Double
            // count as numeric.
            this.isNumeric = IsFieldNumeric(fieldType);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<SubtypedDomain> SubtypedDomains
        {
            get { return subtypedDomains; }
            set { subtypedDomains = value; }
        }


        public bool IsNumeric
        {
            get { return isNumeric; }
        }

        public ArcGIS.Core.Data.FieldType FieldType
        {
            get { return fieldType; }
        }

        private static bool IsFieldNumeric(ArcGIS.Core.Data.FieldType fieldType)
        {
            return fieldType == ArcGIS.Core.Data.FieldType.SmallInteger
				|| fieldType == ArcGIS.Core.Data.FieldType.Integer
				|| fieldType == ArcGIS.Core.Data.FieldType.Double;
		}

        #region IComparable Members

        public int CompareTo(Object obj)
        {
            // Uses culture-sensitive string ordering; the argument must be an LhColumn or the cast
            // throws InvalidCastException.
            return name.CompareTo(((LhColumn)obj).Name);
        }

        #endregion

        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            // Case is ignored, so ParcelID and PARCELID are equal; like CompareTo, it expects an
            // LhColumn argument.
            return name.Equals(((LhColumn)obj).Name, StringComparison.CurrentCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }
    }
}
