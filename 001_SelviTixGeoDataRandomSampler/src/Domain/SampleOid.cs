using System;
namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Encapsulates a sample OID.
    /// </summary>
    public class SampleOid : IComparable
    {
        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        /// <value>
        /// The object id.
        /// </value>
        public int Oid { get; set; }

        /// <summary>
        /// Gets or sets the custom field name.
        /// </summary>
        /// <value>
        /// The custom field name.
        /// </value>
        public string CustomFieldName { get; set; }

        /// <summary>
        /// Gets or sets the custom field value.
        /// </summary>
        /// <value>
        /// The custom field value.
        /// </value>
        public object CustomFieldValue { get; set; }

        /// <summary>
        /// Gets or sets the name of the dataset.
        /// </summary>
        /// <value>
        /// The name of the dataset.
        /// </value>
        public string DatasetName { get; set; }

        /// <summary>
        /// Determines whether the specified obj is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            SampleOid catOid = obj as SampleOid;
            if (catOid != null)
            {
                // Equality and hashing use only Oid, so the same Oid from different datasets
                // counts as equal.
                isEqual = this.Oid == catOid.Oid;
            }
            return isEqual;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return this.Oid.GetHashCode();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return Oid.ToString();
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has the following meanings:
        /// Less than zero: This object is less than the <paramref name="obj"/> parameter.
        /// Zero: This object is equal to <paramref name="obj"/>.
        /// Greater than zero: This object is greater than <paramref name="obj"/>.
        /// </returns>
        public int CompareTo(object obj)
        {
            // Any object that is not a SampleOid, including null, sorts after this one. This does
            // not mirror Equals, which treats such an object as not equal.
            int compareVal = -1;// Default when obj is not a SampleOid
            SampleOid oid = obj as SampleOid;
            if (oid != null)
            {
                compareVal = this.Oid.CompareTo(oid.Oid);
            }
            return compareVal;
        }
    }
}
