using System;
using System.Xml.Serialization;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Encapsulates the sample errors table in the GDRS schema.
    /// </summary>
    [Serializable]
    public class SampleErrors
    {
        /// <summary>
        /// Represents error specific details containing information on why a row cannot be accepted into the samples grouping.
        /// </summary>
        [Serializable]
        public class Error
        {
            /// <summary>
            /// Gets or sets the sample row id.
            /// </summary>
            /// <value>
            /// The sample row id.
            /// </value>
            public int SampleRowId { get; set; }

            /// <summary>
            /// Gets or sets the sample row GUID.
            /// </summary>
            /// <value>
            /// The sample row GUID.
            /// </value>
            public Guid SampleRowGuid { get; set; }

            /// <summary>
            /// Internal use for performance only.  Not serialized.
            /// </summary>
            /// <value>
            /// The sample row object id.
            /// </value>
            [XmlIgnore]
            public int SampleRowObjectId { get; set; }

            /// <summary>
            /// Gets or sets the comment.
            /// </summary>
            /// <value>
            /// The comment.
            /// </value>
            public string Comment { get; set; }

            /// <summary>
            /// Gets or sets the type of the error.
            /// </summary>
            /// <value>
            /// The type of the error.
            /// </value>
            public string ErrorType { get; set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleErrors"/> class.
        /// </summary>
        public SampleErrors()
        {
        }

        /// <summary>
        /// Gets or sets the sample id.
        /// </summary>
        /// <value>
        /// The sample id.
        /// </value>
        public int SampleId { get; set; }

        /// <summary>
        /// Starts empty, and the setter turns null into an empty array, so Errors is never null.
        /// </summary>
        private SelviTix.GeoData.RandomSampler.Domain.SampleErrors.Error[] errors = new Error[0];
        /// <summary>
        /// Gets or sets the sample errors.
        /// </summary>
        /// <value>
        /// The sample errors.
        /// </value>
        public SelviTix.GeoData.RandomSampler.Domain.SampleErrors.Error[] Errors
        {
            get { return this.errors; }
            set
            {
                if (value == null)
                {
                    this.errors = new Error[0];
                }
                else
                {
                    this.errors = value;
                }
            }
        }
    }

}
