using System.Data;
using System.Xml.Serialization;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Encapsulates a GDRS sample.
    /// </summary>
    public class Sample
    {
        /// <summary>
        /// Gets or sets the details.
        /// </summary>
        /// <value>
        /// The details.
        /// </value>
        public SampleDetails Details { get; set; }

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        /// <value>
        /// The rows.
        /// </value>
        public SampleRow[] Rows { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is rows as table set.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is rows as table set; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsRowsAsTableSet
        {
            get
            {
                // The table form is never serialized, so after a load this is false until the
                // table is set again.
                return (SampleRowsAsTable!=null);
            }
        }

        /// <summary>
        /// Gets or sets the errors.
        /// </summary>
        /// <value>
        /// The errors.
        /// </value>
        [XmlIgnore]
        public SelviTix.GeoData.RandomSampler.Domain.SampleErrors Errors { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is sample errors set.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is sample errors set; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsSampleErrorsSet
        {
            get
            {
                // SampleFactory always sets Errors, so this is true for loaded samples.
                return (Errors != null);
            }
        }

        /// <summary>
        /// Gets or sets the sample rows as a table.
        /// </summary>
        /// <value>
        /// The sample rows as a table.
        /// </value>
        [XmlIgnore]
        public DataTable SampleRowsAsTable { get; set; }
    }
}
