/*
 * Holds one sample's settings and results, and copies them with Clone. Identity, lock and audit
 * fields are marked XmlIgnore, so XML serialization keeps the sampling settings, counts and
 * dataset names. Clone returns a member-by-member copy that gets its own Datasets array.
 */
namespace SelviTix.GeoData.RandomSampler.Domain
{
    using DataAccess;
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Domain object that describes a sample including, but not limited to: name, size, method/sample type used, associated layers, timestamps, stats, etc
    /// </summary>
    [Serializable]
    public class SampleDetails : ICloneable
    {
        [XmlIgnore]
        public int SampleId { get; set; }

        [XmlIgnore]
        public string SampleName { get; set; }

        [XmlIgnore]
        public bool IsLocked { get; set; }

        internal const string DataSetNameKey = "FeatureLayerName";
        internal const string SampleMethodKey = "SampleMethod";
        internal const string SampleSizeKey = "SampleSize";
        internal const string RejectionSizeKey = "RejectionSize";
        internal const string AcceptableQualityLevelKey = "AcceptableQualityLevel";
        internal const string CustomColumnNameKey = "CustomColumnName";

        [XmlIgnore]
        public string LastEditUserId { get; set; }

        [XmlIgnore]
        public DateTime LastEditDateTime { get; set; }

        [XmlIgnore]
        public DateTime CreatedDateTime { get; set; }

        [XmlAttribute("SampleType")]
        public SampleType SampleType { get; set; }

        /// <summary>
        /// The older enum keeps the attribute name "SampleMethod" while the current one is written
        /// under a separate attribute, so both values can sit on the same XML element.
        /// </summary>
        [XmlAttribute("SampleMethod")]
        public SampleMethodsOld SampleMethodOld { get; set; }

        [XmlAttribute("SampleMethod_Version_1_0_0")]
        public SampleMethods SampleMethod { get; set; }

        public SampleSelectionType SampleSelectionType { get; set; }

        public int SampleSize { get; set; }

        public string InspectionType { get; set; }

        public string InspectionLevel { get; set; }

        public string AcceptableQualityLevel { get; set; }

        public double SamplePercentage { get; set; }

        public int AbsoluteValue { get; set; }

        public string WhereClause { get; set; }

        public string DataSetName { get; set; }

        /// <summary>
        /// Starts as an empty array rather than null, which Clone relies on when it reads
        /// Datasets.Length; assigning null makes Clone throw.
        /// </summary>
        public string[] datasets = new string[] { };

        public string[] Datasets
        {
            get
            {
                return this.datasets;
            }
            set
            {
                this.datasets = value;
            }
        }

        public double RejectionSize { get; set; }

        public int Breakpoint { get; set; }

        public string CustomColumnName { get; set; }

        public string Reviewer { get; set; }

        /// <summary>
        /// XmlSerializer cannot write a System.Type, so this stays out of the XML.
        /// </summary>
        [XmlIgnore]
        public Type CustomColumnType { get; set; }

        public int ErrorsCount { get; set; }

        public int VisitedCount { get; set; }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public SampleDetails Clone()
        {
            // MemberwiseClone shares reference fields, so the Datasets array is replaced with a
            // fresh copy; changing an entry in the clone's array then leaves the original
            // untouched, and the strings themselves are immutable.
            SampleDetails data = (SampleDetails)this.MemberwiseClone();
            data.Datasets = new string[this.Datasets.Length];
            this.Datasets.CopyTo(data.Datasets, 0);

            return data;
        }
    }
}
