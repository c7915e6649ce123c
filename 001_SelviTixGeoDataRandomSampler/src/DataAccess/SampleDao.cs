/*
 * Reads and writes sample records in the random sampler geodatabase table, and keeps a per-user
 * edit lock in each row's Locked and UserID fields. All table access goes through
 * GetRandomSampleTable, which asks the GdrsTable factory for the table and throws LhException when
 * the connection state reports bad permissions or a missing table. Rows are found by OBJECTID or
 * SampleName and copied into the DTO family by CreateDto. They are written back only after
 * HasCurrentLock confirms that the caller owns the lock. The blob fields SampleRows, SampleDetails
 * and ErrorDetails hold the payloads, and each save stamps LastEditVersion.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.Desktop;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    internal class SampleDao : ISampleDao
    {
        /// <summary>
        /// This is computed once per process from the executing assembly, for example 1.4.2.0. It
        /// is written to LastEditVersion on each save, so SampleDbRowDto can later split it into
        /// parts.
        /// </summary>
        private static readonly string AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        private readonly IGdrsTableFactory gdrsTableFactory;

        internal SampleDao(IGdrsTableFactory gdrsTableFactory)
        {
            this.gdrsTableFactory = gdrsTableFactory;
        }

        /// <summary>
        /// An Id of 0 marks a sample that is not yet stored, so it is inserted as a new row with no
        /// lock check. Any other Id must name a row that this user has locked; otherwise
        /// LhException names the other lock holder, or says the user has no lock when the row is
        /// unlocked or missing.
        /// </summary>
        public void SaveSample(SampleDto dto, string userId)
        {
            if (dto.Id == 0)
            {
                SaveNewSample(dto);
                return;
            }
            
            IRow sampleRow = GetSampleRowBySampleId(dto.Id);

            string matchingUserId;
            if (HasCurrentLock(sampleRow, userId, out matchingUserId))
            {
                // Both blobs are replaced together, while SampleName and ErrorDetails keep their
                // stored values.
                sampleRow.Value[sampleRow.Fields.FindField("SampleRows")] = dto.Rows.Blob;
                sampleRow.Value[sampleRow.Fields.FindField("SampleDetails")] = dto.SampleDetails.Blob;
                sampleRow.Value[sampleRow.Fields.FindField("LastEditDateTime")] = DateTime.Now;
                sampleRow.Value[sampleRow.Fields.FindField("LastEditVersion")] = AssemblyVersion;
                sampleRow.Store();

                return;
            }

            string errorMessage = string.Format("User {0} has a lock on the sample. Unable to save sample.", matchingUserId);
            // An empty holder means the row is unlocked or was not found, so the message names the
            // caller instead.
            if (String.IsNullOrEmpty(matchingUserId))
            {
                errorMessage = string.Format("User {0} does not have lock on sample. Unable to save sample.", userId);
            }
            throw new LhException(errorMessage);
        }

        /// <summary>
        /// Writes only the SampleDetails blob, under the same lock rule as SaveSample. An Id of 0
        /// returns without saving or throwing, since there is no stored row to update.
        /// </summary>
        public void SaveDetails(SampleDetailsDto dto, string userId)
        {
            if (dto.Id != 0)
            {
                IRow sampleRow = GetSampleRowBySampleId(dto.Id);

                string matchingUserId;
                if (HasCurrentLock(sampleRow, userId, out matchingUserId))
                {
                    sampleRow.Value[sampleRow.Fields.FindField("SampleDetails")] = dto.Blob;
                    sampleRow.Value[sampleRow.Fields.FindField("LastEditDateTime")] = DateTime.Now;
                    sampleRow.Value[sampleRow.Fields.FindField("LastEditVersion")] = AssemblyVersion;
                    sampleRow.Store();

                    return;
                }


                string errorMessage = string.Format("User {0} has a lock on the sample. Unable to save sample.", matchingUserId);
                if (String.IsNullOrEmpty(matchingUserId))
                {
                    errorMessage = string.Format("User {0} does not have lock on sample. Unable to save sample.", userId);
                }
                throw new LhException(errorMessage);
            }
        }

        /// <summary>
        /// Writes only the ErrorDetails blob. A missing row returns silently, and unlike SaveSample
        /// this method has no separate message for an unlocked row.
        /// </summary>
        public void SaveErrorDetails(SampleErrorDto dto, string userId)
        {
            IRow sampleRow = GetSampleRowBySampleId(dto.Id);

            if (sampleRow != null)
            {
                string matchingUserId;
                if (HasCurrentLock(sampleRow, userId, out matchingUserId))
                {
                    sampleRow.Value[sampleRow.Fields.FindField("ErrorDetails")] = dto.Blob;
                    sampleRow.Value[sampleRow.Fields.FindField("LastEditDateTime")] = DateTime.Now;
                    sampleRow.Value[sampleRow.Fields.FindField("LastEditVersion")] = AssemblyVersion;
                    sampleRow.Store();

                    return;
                }

                string errorMessage = string.Format("User {0} has a lock on the sample. Unable to save sample.", matchingUserId);

                throw new LhException(errorMessage);
            }
        }

        public T GetDtoBySampleName<T>(string sampleName) where T : SampleDbRowDto, new()
        {
            // Single quotes are doubled so the name stays one SQL string literal: north's becomes
            // SampleName='north''s'. A null name searches for an empty name.
            string whereClause = "SampleName='" + (sampleName ?? string.Empty).Replace("'", "''") + "'";
            return GetDto<T>(whereClause);
        }

        /// <summary>
        /// This overload looks the row up by OBJECTID, for example 42 gives OBJECTID=42.
        /// </summary>
        public T GetDtoBySampleName<T>(int sampleId) where T : SampleDbRowDto, new()
        {
            string whereClause = "OBJECTID=" + sampleId;
            return GetDto<T>(whereClause);
        }

        /// <summary>
        /// Deletes the row only when the caller holds the lock. A missing row is ignored without
        /// error, and a lock failure throws with the same two messages as SaveSample.
        /// </summary>
        public void DeleteSample(int sampleId, string userId)
        {
            IRow sampleRow = GetSampleRowBySampleId(sampleId);

            if (sampleRow != null)
            {
                string matchingUserId;
                if (HasCurrentLock(sampleRow, userId, out matchingUserId))
                {
                    sampleRow.Delete();
                    return;
                }

                string errorMessage = string.Format("User {0} has a lock on the sample. Unable to delete sample.", matchingUserId);
                if (String.IsNullOrEmpty(matchingUserId))
                {
                    errorMessage = string.Format("User {0} does not have lock on sample. Unable to delete sample.", userId);
                }
                throw new LhException(errorMessage);
            }
        }

        /// <summary>
        /// Loads every row as a SampleDetailsDto, which carries the details blob but not the rows
        /// or error blobs. An empty table gives an empty array.
        /// </summary>
        public SampleDetailsDto[] GetSamples()
        {
            var returnList = new List<SampleDetailsDto>();

            ITable randomSampleTable = GetRandomSampleTable();
            if (randomSampleTable != null)
            {

                // A null filter selects every row, and rows are added in the order the cursor
                // returns them.
                using (var sampleCursor = new LhComObject<ICursor>(randomSampleTable.Search(null, false)))
                {
                    IRow sampleRow = sampleCursor.Item.NextRow();
                    while (sampleRow != null)
                    {
                        returnList.Add(CreateDto<SampleDetailsDto>(sampleRow));
                        sampleRow = sampleCursor.Item.NextRow();
                    }
                }
                
            }

            return returnList.ToArray();
        }

        /// <summary>
        /// Collects SampleName from every row, and a null name becomes an empty string. Duplicates
        /// and blanks are returned as stored.
        /// </summary>
        public string[] GetAllSampleNames()
        {
            var returnList = new List<string>();

            ITable randomSampleTable = GetRandomSampleTable();
            if (randomSampleTable != null)
            {

                var sampleCursor = randomSampleTable.Search(null, false);
                IRow sampleRow = sampleCursor.NextRow();
                while (sampleRow != null)
                {
                    returnList.Add(GetValueAsString(sampleRow, "SampleName"));
                    sampleRow = sampleCursor.NextRow();
                }
            }

            return returnList.ToArray();
        }

        /// <summary>
        /// Succeeds only for the user recorded in UserID on a locked row. It clears Locked and
        /// stamps LastEditDateTime but leaves UserID as stored. A missing row, an unlocked row or
        /// another holder returns false.
        /// </summary>
        public bool TryUnlock(int sampleId, string userId)
        {
            bool unlockSucceeded = false;

            IRow sampleRow = GetSampleRowBySampleId(sampleId);
            string userIdWithLock;
            if (HasCurrentLock(sampleRow, userId, out userIdWithLock))
            {
                sampleRow.Value[sampleRow.Fields.FindField("LastEditDateTime")] = DateTime.Now;
                sampleRow.Value[sampleRow.Fields.FindField("Locked")] = SampleLocked.False;
                sampleRow.Store();
                unlockSucceeded = true;
            }

            return unlockSucceeded;
        }

        /// <summary>
        /// There are three outcomes. If the caller already holds the lock, it returns true. If the
        /// row exists and is unlocked, the caller takes the lock and it returns true. If another
        /// user holds the lock or the row is missing, it returns false. currentUserWithLock reports
        /// the holder afterwards, and is empty when the row is missing.
        /// </summary>
        public bool TryLock(int sampleId, string userId, out string currentUserWithLock)
        {
            var lockSucceeded = false;

            IRow sampleRow = GetSampleRowBySampleId(sampleId);

           

            if (HasCurrentLock(sampleRow, userId, out currentUserWithLock))
            {
                // The same user already holds the lock.
                lockSucceeded = true;
            }
            else if (sampleRow != null && string.IsNullOrEmpty(currentUserWithLock))
            {
                // Locked is read again, so a row that is marked locked but reports no holder is
                // not taken.
                bool locked = GetValueAsBool(sampleRow, "Locked");

                if (!locked)
                {
                    sampleRow.Value[sampleRow.Fields.FindField("Locked")] = SampleLocked.True;
                    sampleRow.Value[sampleRow.Fields.FindField("UserID")] = userId;
                    sampleRow.Store();
                    currentUserWithLock = userId;

                    lockSucceeded = true;
                }
            }

            return lockSucceeded;
        }

        public string GeoDataRandomSamplesFullTableName
        {
            get { return gdrsTableFactory.GeoDataRandomSamplesFullTableName; }
        }

        /// <summary>
        /// Turns the two failing connection states into an LhException carrying the table name.
        /// Callers get the ITable only for any other state, which in the shown enum is Connected.
        /// </summary>
        internal ITable GetRandomSampleTable()
        {
            var table = gdrsTableFactory.GetGdrsTable();

            if (table.Information.State == GdrsTable.ConnectionState.InvalidPermissions)
            {
                var message = string.Format("Invalid permissions on Random Sampler Table ({0}).",
                    table.Information.TableName);
                throw new LhException(message);
            }

            if (table.Information.State == GdrsTable.ConnectionState.TableNotPresent)
            {
                string message =
                    string.Format(
                        "Failed to access Random Sampler Table ({0}).  Make sure you have permissions and the table was built correctly using ArcCatalog.",
                        table.Information.TableName);
                throw new LhException(message);
            }
            return table.Table;
        }

        /// <summary>
        /// A null database value reads as 0. Otherwise the value is unboxed as int, so the field
        /// must hold a 32-bit integer such as OBJECTID.
        /// </summary>
        private static int GetValueAsInt(IRow row, string fieldName)
        {
            int returnValue = 0;

            object value = row.Value[row.Fields.FindField(fieldName)];
            if (value != DBNull.Value)
                returnValue = (int)value;

            return returnValue;
        }

        /// <summary>
        /// Locked is stored as a short flag: 1 reads as true, and 0, any other number or a null
        /// value read as false. The unbox requires the field to come back as a short.
        /// </summary>
        private static bool GetValueAsBool(IRow row, string fieldName)
        {
            bool returnValue = false;

            object value = row.Value[row.Fields.FindField(fieldName)];
            if (value != DBNull.Value)
            {
                var valueAsShort = (short)value;
                returnValue = (valueAsShort == (short)SampleLocked.True);
            }
            return returnValue;
        }

        /// <summary>
        /// A null value becomes an empty string, so callers cannot tell null from empty.
        /// </summary>
        private static string GetValueAsString(IRow row, string fieldName)
        {
            string returnValue = string.Empty;

            object value = row.Value[row.Fields.FindField(fieldName)];
            if (value != DBNull.Value)
                returnValue = value.ToString();

            return returnValue;
        }

        /// <summary>
        /// A null date reads as DateTime.MinValue.
        /// </summary>
        private static DateTime GetValueAsDateTime(IRow row, string fieldName)
        {
            DateTime returnValue = DateTime.MinValue;

            object value = row.Value[row.Fields.FindField(fieldName)];
            if (value != DBNull.Value)
                returnValue = (DateTime)value;

            return returnValue;
        }

        /// <summary>
        /// Returns null for an empty blob field; otherwise it returns the stored value as a memory
        /// blob stream.
        /// </summary>
        private static IMemoryBlobStream GetBlob(IRow row, string fieldName)
        {
            IMemoryBlobStream returnValue = null;

            object value = row.Value[row.Fields.FindField(fieldName)];
            if (value != DBNull.Value)
                returnValue = (IMemoryBlobStream)value;

            return returnValue;
        }

        /// <summary>
        /// Returns true only when the row is locked and its UserID text equals userId exactly,
        /// including case. The out value is the stored UserID whenever the row is locked, whether
        /// or not it matches, and is empty when the row is null or unlocked. Callers use it to
        /// choose between the other-holder message and the no-lock message.
        /// </summary>
        private static bool HasCurrentLock(IRow row, string userId, out string userIdWithCurrenLock)
        {
            bool returnValue = false;
            
            userIdWithCurrenLock = string.Empty;

            if (row != null)
            {
                bool locked = GetValueAsBool(row, "Locked");
                if (locked)
                {
                    object value = row.Value[row.Fields.FindField("UserID")];
                    if (value != null)
                    {
                        if (value.ToString() == userId)
                        {

                            returnValue = true;
                        }

                        userIdWithCurrenLock = value.ToString();
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Inserts a fresh row through an insert cursor. Locked and UserID are not set here, and
        /// the OBJECTID the table assigns is not written back to dto.
        /// </summary>
        private void SaveNewSample(SampleDto dto)
        {
            ITable randomSampleTable = GetRandomSampleTable();
            IRowBuffer sampleRow = randomSampleTable.CreateRowBuffer();
            sampleRow.Value[sampleRow.Fields.FindField("SampleRows")] = dto.Rows.Blob; 
            sampleRow.Value[sampleRow.Fields.FindField("SampleDetails")] = dto.SampleDetails.Blob;
            sampleRow.Value[sampleRow.Fields.FindField("SampleName")] = dto.SampleName;
            sampleRow.Value[sampleRow.Fields.FindField("CreateDateTime")] = DateTime.Now;
            sampleRow.Value[sampleRow.Fields.FindField("LastEditVersion")] = AssemblyVersion;


            // Flush pushes the buffered insert to the table before the cursor wrapper is disposed.
            using (var featureCursor = new LhComObject<ICursor>(randomSampleTable.Insert(false)))
            {
                featureCursor.Item.InsertRow(sampleRow);
                featureCursor.Item.Flush();
            }
        }

        private IRow GetSampleRowBySampleId(int sampleId)
        {
            string whereClause = "OBJECTID=" + sampleId;
            IRow sampleRow = GetRowByWhereClause(whereClause);

            return sampleRow;
        }

        /// <summary>
        /// Returns the first matching row, or null when none matches. The non-recycling search
        /// (false) gives the row its own object, which is then edited, stored or deleted by the
        /// callers.
        /// </summary>
        private IRow GetRowByWhereClause(string whereClause)
        {
            ITable randomSampleTable = GetRandomSampleTable();
            IQueryFilter queryFilter = new QueryFilterClass();
            queryFilter.WhereClause = whereClause;
            using (var sampleCursor = new LhComObject<ICursor>(randomSampleTable.Search(queryFilter, false)))
            {
                return sampleCursor.Item.NextRow();
            }
        }

        /// <summary>
        /// Builds a DTO from the first row that matches the clause, or returns null when no row
        /// matches.
        /// </summary>
        private T GetDto<T>(string whereClause) where T : SampleDbRowDto, new()
        {
            T returnDto = null;

            ITable randomSampleTable = GetRandomSampleTable();
            if (randomSampleTable != null)
            {
                IQueryFilter queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = whereClause;
                using (var sampleCursor = new LhComObject<ICursor>(randomSampleTable.Search(queryFilter, false)))
                {
                    IRow sampleRow = sampleCursor.Item.NextRow();
                    if (sampleRow != null)
                    {
                        returnDto = CreateDto<T>(sampleRow);
                    }
                }
            }

            return returnDto;
        }

        /// <summary>
        /// Fills the common fields from the row, then fills more by runtime type. A SampleDto gets
        /// three child DTOs, each repeating the common fields plus one blob: SampleRows,
        /// SampleDetails or ErrorDetails. A SampleDetailsDto gets its blob and CreateDateTime, and
        /// a SampleErrorDto gets the ErrorDetails blob. Any other subtype, such as SampleRowsDto,
        /// gets only the common fields.
        /// </summary>
        private static T CreateDto<T>(IRow row) where T : SampleDbRowDto, new()
        {
            var dto = new T();

            dto.Id = GetValueAsInt(row, "OBJECTID");
            dto.IsLocked = GetValueAsBool(row, "Locked");
            dto.UserId = GetValueAsString(row, "UserID");
            dto.SampleName = GetValueAsString(row, "SampleName");
            dto.Version = GetValueAsString(row, "LastEditVersion");

            if (dto is SampleDto)
            {
                (dto as SampleDto).Rows = new SampleRowsDto
                {
                    Blob = GetBlob(row, "SampleRows"), 
                    Id = GetValueAsInt(row, "OBJECTID"), 
                    IsLocked = GetValueAsBool(row, "Locked"), 
                    UserId = GetValueAsString(row, "UserID"),
                    SampleName = GetValueAsString(row, "SampleName"),
                    Version = GetValueAsString(row, "LastEditVersion")
                };

                (dto as SampleDto).SampleDetails = new SampleDetailsDto
                {
                    Blob = GetBlob(row, "SampleDetails"),
                    Id = GetValueAsInt(row, "OBJECTID"),
                    IsLocked = GetValueAsBool(row, "Locked"),
                    UserId = GetValueAsString(row, "UserID"),
                    SampleName = GetValueAsString(row, "SampleName"),
                    Version = GetValueAsString(row, "LastEditVersion"),
                    CreatedDateTime = GetValueAsDateTime(row, "CreateDateTime")
                };

                (dto as SampleDto).Errors = new SampleErrorDto
                {
                    Blob = GetBlob(row, "ErrorDetails"),
                    Id = GetValueAsInt(row, "OBJECTID"),
                    IsLocked = GetValueAsBool(row, "Locked"),
                    UserId = GetValueAsString(row, "UserID"),
                    SampleName = GetValueAsString(row, "SampleName"),
                    Version = GetValueAsString(row, "LastEditVersion")
                };
            }
            else if (dto is SampleDetailsDto)
            {
                (dto as SampleDetailsDto).CreatedDateTime = GetValueAsDateTime(row, "CreateDateTime");
                (dto as SampleDetailsDto).Blob = GetBlob(row, "SampleDetails");
            }   
            else if (dto is SampleErrorDto)
            {
                (dto as SampleErrorDto).Blob = GetBlob(row, "ErrorDetails");
            }
            

            return dto;
        }

        /// <summary>
        /// These values are written to and compared with the short Locked field.
        /// </summary>
        private enum SampleLocked : short
        {
            True = 1,
            False = 0
        }

    }
}
