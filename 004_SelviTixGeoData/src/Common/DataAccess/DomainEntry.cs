/*
 * Holds named lists of domain values, keeping each list both as the original objects and as
 * display strings, and groups them into coded, range and subtype collections. A DomainEntry
 * converts its values to strings once, in its constructor, and marks lists that contain dates.
 * Domains keeps three separate dictionaries by name. Subtype lookups fall back to the shared empty
 * DomainEntry.Null instead of returning null. Both classes clone deeply enough that a copy's
 * arrays and dictionaries can be changed without touching the source.
 */
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Common.DataAccess
{
    /// <summary>
    /// Used for loading values from table/feature class in use areas
    /// </summary>
    public class DomainEntry :ICloneable
    {
        private readonly string name;
        protected string[] values;
        protected object[] valuesAsObj;
        private readonly bool isDate;
        /// <summary>
        /// The null DomainEntry.
        /// </summary>
        public static readonly DomainEntry Null = new DomainEntry(String.Empty, new object[0]);
        public DomainEntry(string name, object[] values)
        {
            this.name = name;
            // Keeps the caller's array itself, so later changes to that array show through
            // ValuesAsObj, while Values stays as it was converted here.
            this.valuesAsObj = values;

            List<string> list = new List<string>();
            foreach (object val in values)
            {
                // DateTime values become short date strings in the current culture, so the same
                // value can format differently on different machines; a single date anywhere in
                // the list sets IsDate for the whole entry.
                if (val is DateTime)
                {
                    string dateString = ((DateTime)val).ToShortDateString();
                    list.Add(dateString);
                    this.isDate = true;
                }
                else
                {
                    // Other values are trimmed, e.g. the number 5 and the string " A " become "5"
                    // and "A"; a null element throws NullReferenceException here.
                    list.Add(""+val.ToString().Trim());
                }
            }
            this.values = list.ToArray();

        }

        /// <summary>
        /// Values as strings
        /// </summary>
        public string[] Values
        {
            get { return values; }
            private set { this.values = value; }
        }
        /// <summary>
        /// Values as objects
        /// </summary>
        public object[] ValuesAsObj
        {
            get { return valuesAsObj; }
            private set { this.valuesAsObj = value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        public bool IsDate
        {
            get { return isDate; }
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public DomainEntry Clone()
        {
            // MemberwiseClone copies name and isDate; the two arrays are then replaced with fresh
            // copies so the clone's arrays are independent, though the objects inside ValuesAsObj
            // are the same instances.
            DomainEntry clone = (DomainEntry)MemberwiseClone();
            string[] copyValues = new string[Values.Length];
            Values.CopyTo(copyValues, 0);
            clone.Values = copyValues;
            object[] copyValuesAsObj = new object[ValuesAsObj.Length];
            ValuesAsObj.CopyTo(copyValuesAsObj, 0);
            clone.ValuesAsObj = copyValuesAsObj;
            return clone;
        }
    }
    /// <summary>
    /// Summary description for Domains.
    /// </summary>
    public class Domains : ICloneable
    {
        private LhStringKeyDictionary<DomainEntry> codedDomains = new LhStringKeyDictionary<DomainEntry>();
        /// <summary>
        /// Filled only through AddSubtypeDomain; unlike the other two dictionaries it cannot be
        /// replaced as a whole.
        /// </summary>
        private readonly LhStringKeyDictionary<DomainEntry> subtypeDomains = new LhStringKeyDictionary<DomainEntry>();
        private LhStringKeyDictionary<RangeDomainEntry> rangeDomains = new LhStringKeyDictionary<RangeDomainEntry>();

        public LhStringKeyDictionary<DomainEntry> CodedDomains
        {
            get { return codedDomains; }
            set { codedDomains = value; }
        }

        public LhStringKeyDictionary<RangeDomainEntry> RangeDomains
        {
            get { return rangeDomains; }
            set { this.rangeDomains = value; }
        }

        public DomainEntry GetSubtypeDomain(string name)
        {
            DomainEntry val;
            subtypeDomains.TryGetValue(name, out val);
            // A missing name yields DomainEntry.Null, so callers always get a non-null entry.
            if (val == null)
            {
                val = DomainEntry.Null;
            }

            return val;
        }

        public void AddSubtypeDomain(string name, DomainEntry entry)
        {
            // Indexer assignment replaces any entry already stored under the same name instead of
            // throwing on a duplicate.
            subtypeDomains[name] = entry;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public Domains Clone()
        {
            // Builds a new Domains and clones every entry into it, so adding to or removing from
            // the copy's dictionaries leaves this instance unchanged.
            Domains clone = new Domains();
            foreach (KeyValuePair<string, DomainEntry> pair in codedDomains)
            {
                clone.codedDomains.Add(pair.Key, pair.Value.Clone());
            }

            foreach (KeyValuePair<string, RangeDomainEntry> pair in this.rangeDomains)
            {
                clone.rangeDomains.Add(pair.Key, pair.Value.Clone());
            }

            foreach (KeyValuePair<string, DomainEntry> pair in this.subtypeDomains)
            {
                clone.subtypeDomains.Add(pair.Key, pair.Value.Clone());
            }

            return clone;
        }
    }
}
