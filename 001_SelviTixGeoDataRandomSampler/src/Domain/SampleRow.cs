using System;
using System.Linq;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Contains information about a polygon, point, line or table feature. Essentially a row in the sample attribute table, which is saved off as a .dbf file.
    /// </summary>
    [Serializable]
    public class SampleRow : IComparable
    {
        #region Constants
        /// <summary>
        /// The key value for setting/ or accessing the ObjectId property using an AddIn.FDO object.
        /// </summary>
        public const string ObjectIdKey = "ObjectId";

        /// <summary>
        /// The key value for setting/ or accessing the DatasetName property using an AddIn.FDO object.
        /// </summary>
        public const string DatasetNameKey = "DatasetName";

        /// <summary>
        /// The key value for setting/ or accessing the Guid property using an AddIn.FDO object.
        /// </summary>
        public const string GuidKey = "Guid";

        /// <summary>
        /// The key value for setting/ or accessing the Comments property using an AddIn.FDO object.
        /// </summary>
        public const string CommentsKey = "Comments";

        /// <summary>
        /// The key value for setting/ or accessing the IsFurtherActionRequired property using an AddIn.FDO object.
        /// </summary>
        public const string IsFurtherActionRequiredKey = "IsFurtherActionRequired";

        /// <summary>
        /// The key value for setting/ or accessing the UserId property using an AddIn.FDO object.
        /// </summary>
        public const string UserIdKey = "UserId";

        /// <summary>
        /// The key value for setting/ or accessing the DateAsString property using an AddIn.FDO object.
        /// </summary>
        public const string DateAsStringKey = "DateAsString";

        /// <summary>
        /// The key value for setting/ or accessing the HasBeenVisited property using an AddIn.FDO object.
        /// </summary>
        public const string HasBeenVisitedKey = "HasBeenVisited";

        /// <summary>
        /// The key value for setting/ or accessing the CustomColumnValue property using an AddIn.FDO object.
        /// </summary>
        public const string CustomColumnValueKey = "CustomColumnValue";

        /// <summary>
        /// The key value for setting/ or accessing the CustomColumnName property using an AddIn.FDO object.
        /// </summary>
        public const string CustomColumnNameKey = "CustomColumnName";

        /// <summary>
        /// The key value for setting/ or accessing the LastEditedDateTime property using an AddIn.FDO object.
        /// </summary>
        public const string LastEditedDateTimeKey = "LastEditedDateTime";

        /// <summary>
        /// The key value for setting/ or accessing the ErrorsCount property using an AddIn.FDO object.
        /// </summary>
        public const string ErrorsCountKey = "ErrorsCount";
        #endregion

        /// <summary>
        /// Gets/ sets the OID of the fc/ table saved to the database (SQLLite).
        /// </summary>
        public Int32 ObjectId { get; set; }

        /// <summary>
        /// Gets/ sets the builtin Guid field from the featuretable.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// A custom column value that the user selected to be saved in the resulting sample row.
        /// </summary>
        public string CustomColumnValue { get; set; }

        /// <summary>
        /// The text name of the custom column.
        /// </summary>
        public string CustomColumnName { get; set; }
        
        /// <summary>
        /// Gets/ sets any comments that have to do with sample value.
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Gets/ sets whether or not further action is needed with this individual sample.
        /// </summary>
        public Boolean IsFurtherActionRequired { get; set; }

        /// <summary>
        /// Gets/ sets who collected this sample.
        /// </summary>
        public string UserId { get; set; }
        
        /// <summary>
        /// Gets/ sets the last day the sample was edited
        /// </summary>
        public DateTime? LastEditedDateTime { get; set; }

        /// <summary>
        /// Gets/ sets the date data was collected as a text field.
        /// </summary>
        public string DateAsString { get; set; }

        /// <summary>
        /// Gets/ sets whether or not the site has ben visited.
        /// </summary>
        public Boolean HasBeenVisited { get; set; }
        
        /// <summary>
        /// Gets/ sets the number of errors associated with the row.
        /// </summary>
        public Int32 ErrorsCount { get; set; }

        /// <summary>
        /// Gets the name of the FeatureDataset.
        /// </summary>
        public string DatasetName { get; set; }

        /// <summary>
        /// Orders rows by ObjectId alone. The cast throws InvalidCastException when obj is not a
        /// SampleRow, and the method throws NullReferenceException when obj is null.
        /// </summary>
        public int CompareTo(object obj)
        {
            var x = (SampleRow)obj;
            return this.ObjectId.CompareTo(x.ObjectId);
        }
    }
}
