/*
 * Extension methods over ArcGIS Pro geodatabase rows, tables and feature classes. They read field
 * values even when a field name is qualified or a value is null, turn coded values and subtype
 * codes into descriptions, format GlobalIDs, and fetch rows by object ID. Domain lookups start in
 * AssetGroup or AssetType and pass through GetFieldDomainValue, which prefers a subtype-specific
 * domain over the field's default one before handing the value to GetDomainValue. Subtype reads a
 * row's code through GetInt and maps it with the dataset's parallel code and description lists.
 * Some cursor helpers load features into a list; the others return an open cursor that the caller
 * must dispose.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;

using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Common
{
    public static class GdbExtensions
    {
        /// <summary>
        /// A null filter counts every feature in the class.
        /// </summary>
        public static long FeatureCountSafe(this FeatureClass featureClass, QueryFilter queryFilter = null)
        {
            return featureClass.GetCount(queryFilter);
        }

        /// <summary>
        /// Object IDs of the features matching the where clause (all when it is empty).
        /// </summary>
        public static List<long> GetIds(this FeatureClass featureClass, string whereClause)
        {
            // Delegates to EsriUtil.GetIds, which fetches only the object ID field and builds a
            // filter even for an empty clause.
            return EsriUtil.GetIds(featureClass, whereClause);
        }

        /// <summary>
        /// Matches the name against the last dot-separated part of each field name, ignoring case,
        /// so "status" matches "owner.parcels.STATUS". When several fields match, the last one
        /// wins, and a name with no match is used unchanged. Throws when the field is missing and
        /// returns def for DBNull.
        /// </summary>
        public static object GetValue(this Row source, string fieldName, object def = null)
        {
            string targetName = fieldName;
            for (int i = 0; i < source.GetFields().Count; i++)
            {
                if (fieldName.ToUpper() == source.GetFields()[i].Name.Split('.').Last().ToUpper())
                {
                    targetName = source.GetFields()[i].Name;
                }
            }
            int index = source.FindField(targetName);
            if (index < 0)
            {
                throw new Exception("Field not found");
            }
            var value = source[index];
            if (value == DBNull.Value)
            {
                return def;
            }
            return value;
        }

        /// <summary>
        /// Unlike GetValue, this matches only the full field name (ignoring case), returns def only
        /// when the field is absent, and passes a DBNull value through unchanged.
        /// </summary>
        public static object GetValueSafe(this Row source, string fieldName, object def = null)
        {
            Field field = source.GetFields().FirstOrDefault(w => w.Name.ToUpper() == fieldName.ToUpper());
            if (field == null)
            {
                return def;
            }
            return source[field.Name];
        }

        /// <summary>
        /// Gives the asset group value's description through GetFieldDomainValue, or null when the
        /// dataset names no asset group field.
        /// </summary>
        public static string AssetGroup(this Row row, LhDataset dataset)
        {
            if (!string.IsNullOrEmpty(dataset.AssetGroupFieldName))
            {
                return GetFieldDomainValue(row, dataset.AssetGroupFieldName);
            }

            return null;
        }

        /// <summary>
        /// Same as AssetGroup, using the dataset's asset type field.
        /// </summary>
        public static string AssetType(this Row row, LhDataset dataset)
        {
            if (!string.IsNullOrEmpty(dataset.AssetTypeFieldName))
            {
                return GetFieldDomainValue(row, dataset.AssetTypeFieldName);
            }

            return null;
        }

        /// <summary>
        /// Returns display text for a field value. For the subtype field it is the subtype name;
        /// otherwise it is the description from the row's subtype domain, then from the field's
        /// default domain, or the raw value as text when the code is not listed. Null comes back
        /// when the field is missing, the value is null or DBNull, or no domain applies.
        /// </summary>
        public static string GetFieldDomainValue(Row feature, string fieldName)
        {
            string result = null;

            var tabledef = feature.GetTable().GetDefinition();

            var fieldindex = tabledef.FindField(fieldName);

            if (fieldindex > -1)
            {
                // First, check subtype
                var subtypeValue = -1;

                var fieldValue = feature.GetValue(fieldName);

                if (fieldValue == null || fieldValue == DBNull.Value)
                {
                    return result;
                }

                var subtypeField = tabledef.GetSubtypeField();

                if (!string.IsNullOrEmpty(subtypeField))
                {
                    // For the subtype field itself, the code is matched against each subtype and
                    // that subtype's name is returned. The value is unboxed as int, so it must be
                    // stored as one. With no match, the default domain below is tried.
                    if (subtypeField.ToUpper() == fieldName.ToUpper())
                    {
                        foreach (var subtype in tabledef.GetSubtypes())
                        {
                            if ((int)fieldValue == subtype.GetCode())
                            {
                                return subtype.GetName();
                            }
                        }
                    }
                    else
                    {
                        // A null or DBNull subtype value leaves subtypeValue at -1.
                        var searchValue = feature.GetValue(subtypeField);

                        if (searchValue != null && searchValue != DBNull.Value)
                        {
                            subtypeValue = (int)searchValue;
                        }

                        var subtypes = tabledef.GetSubtypes();
                        var fld = tabledef.GetFields()[fieldindex];

                        var subtype2 = subtypes.FirstOrDefault(w => w.GetCode() == subtypeValue);

                        // When no subtype has the row's code, a subtype with code -1 is used if
                        // one exists. For example, a row with subtype 7 and no subtype 7 defined
                        // falls back to subtype -1.
                        if (subtype2 == null)
                        {
                            subtype2 = subtypes.FirstOrDefault(w => w.GetCode() == -1);
                        }
                        if (subtype2 != null)
                        {
                            var subtypeDomain = fld.GetDomain(subtype2);
                            // With no subtype-specific domain, control falls through to the
                            // field's default domain.
                            if (subtypeDomain != null)
                            {
                                return GetDomainValue(subtypeDomain, fieldValue);
                            }
                        }
                    }
                }
                var field = tabledef.GetFields()[fieldindex];
                if (field != null)
                {
                    // Passing no subtype gives the domain set on the field itself.
                    var domain = field.GetDomain(null);
                    if (domain != null)
                    {
                        result = GetDomainValue(domain, fieldValue);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a code to its coded-value description. Keys are compared with Equals, so the type
        /// must match as well as the number: a boxed short 3 does not equal an int 3. An unlisted
        /// code or a range domain yields the value's text, and null yields null.
        /// </summary>
        private static string GetDomainValue(Domain domain, object fieldValue)
        {
            if (fieldValue == DBNull.Value)
            {
                return null;
            }
            if (domain is CodedValueDomain)
            {
                var da = ((CodedValueDomain)domain).GetCodedValuePairs() as IDictionary<object, string>;

                foreach (var item in da)
                {
                    if (item.Key.Equals(fieldValue))
                    {
                        return item.Value;
                    }
                }
            }

            if (fieldValue == null)
            {
                return null;
            }
            return fieldValue.ToString();
        }

        /// <summary>
        /// Strips any qualifier, so "db.owner.Parcels" becomes "Parcels"; a name without a dot
        /// comes back as is.
        /// </summary>
        public static string DatasetName(this Table table)
        {
            string ds = table.GetName();
            int p = ds.LastIndexOf('.');
            if (p > -1)
            {
                ds = ds.Substring(p + 1);
            }
            return ds;
        }

        /// <summary>
        /// Return the subtype description, if any
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static string Subtype(this Row row, LhDataset dataset)
        {
            if (!string.IsNullOrEmpty(dataset.SubtypeName))
            {
                // Assumes the subtype field holds a number, null or DBNull; the code list and
                // description list are read in parallel by position.
                int? subtypeValue = row.GetInt(dataset.SubtypeName);
                if (subtypeValue.HasValue)
                {
                    // IndexOf takes the first position of the code. For example, codes [0,1,2]
                    // with descriptions [Main, Service, Hydrant] and a value of 2 give Hydrant. A
                    // code not in the list gives null.
                    int p = dataset.SubtypeCodeList.IndexOf(subtypeValue.Value);
                    if (p >= 0)
                    {
                        return dataset.SubtypeDescriptionList[p];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Robust GlobalID Notation; Workaround due to ESRI SDK work-around for versioning (actually, it is wrong)
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static string GlobalID(this Row row)
        {
            // This is an HACK, because row.GetGlobalID it will only return valid GUIDs if versioning is disabled in the database or the feature is registered for versioning.
            if (row.GetGlobalID() == Guid.Empty)
            {
                // Falls back to reading the GlobalID column directly; a missing field, a null
                // value or an empty GUID gives null.
                string gidName = row.GetTable().GIDFieldName();
                if (!string.IsNullOrEmpty(gidName))
                {

                    var val = row[gidName];
                    if (val == null || (val is Guid && ((Guid)val) == Guid.Empty))
                    {
                        return null;
                    }
                    if (val is Guid)
                    {
                        // Format "b" wraps the GUID in braces and ToUpper capitalizes the hex
                        // digits, matching the form returned at the end of the method.
                        return ((Guid)val).ToString("b").ToUpper();
                    }
                    // A value that is not a Guid, such as text, comes back as stored, without
                    // braces or case changes.
                    return val.ToString();
                }
                return null;
            }

            return row.GetGlobalID().ToString("b").ToUpper();
        }

        /// <summary>
        /// Get the name of the GlobalID field
        /// </summary>
        /// <param name="objectClass"></param>
        /// <returns></returns>
        public static string GIDFieldName(this Table objectClass)
        {
            return objectClass.GetDefinition().GIDFieldName();
        }

        /// <summary>
        /// Get the name of the GlobalID field
        /// </summary>
        /// <param name="objectClassDef"></param>
        /// <returns></returns>
        public static string GIDFieldName(this TableDefinition objectClassDef)
        {
            string gidName = objectClassDef.GetGlobalIDField();

            if (!string.IsNullOrEmpty(gidName))
            {
                return gidName;
            }

            // When the definition reports no GlobalID field, this falls back to a GUID-typed field
            // named GLOBALID in any letter case, or null when there is none.
            var field = objectClassDef.GetFields().FirstOrDefault(w => w.FieldType == FieldType.GUID && w.Name.ToUpper() == "GLOBALID");
            return field?.Name;
        }

        /// <summary>
        /// Reads the row for oid through a non-recycling cursor, so the returned object is not a
        /// buffer the cursor reuses.
        /// </summary>
        public static Feature GetFeature(this FeatureClass featureClass, long oid)
        {
            QueryFilter filter = new QueryFilter()
            {
                ObjectIDs = new[] { oid }.ToList()
            };
            using (RowCursor cursor = featureClass.Search(filter, false))
            {
                cursor.MoveNext();
                return cursor.Current as Feature;
            }
        }

        /// <summary>
        /// Same lookup as GetFeature, for any table, returning the plain row.
        /// </summary>
        public static Row GetRow(this Table table, long oid)
        {
            QueryFilter filter = new QueryFilter()
            {
                ObjectIDs = new[] { oid }.ToList()
            };
            using (RowCursor cursor = table.Search(filter, false))
            {
                cursor.MoveNext();
                return cursor.Current;
            }
        }

        /// <summary>
        /// Loads every matched feature into a list before the cursor is disposed. Recycling is off,
        /// so each Current is a distinct object that can be kept.
        /// </summary>
        public static IEnumerable<Feature> GetFeatures(this FeatureClass fc, IEnumerable<long> oids)
        {
            List<Feature> features = new List<Feature>();
            using (RowCursor cur = fc.GetFeatures(oids, false))
            {
                while (cur.MoveNext())
                {
                    features.Add((Feature)cur.Current);
                }
            }

            return features;
        }

        /// <summary>
        /// Returns an open cursor over the given object IDs. The caller must dispose it and, with
        /// recycling on, must not keep rows past the next MoveNext.
        /// </summary>
        public static RowCursor GetFeatures(this FeatureClass fc, IEnumerable<long> oids, bool recycling)
        {
            QueryFilter queryFilter = new QueryFilter()
            {
                ObjectIDs = oids.ToArray()
            };

            return fc.Search(queryFilter, recycling);
        }

        /// <summary>
        /// Table counterpart of GetFeatures with a recycling flag; the same ownership rules apply.
        /// </summary>
        public static RowCursor GetRows(this Table table, IEnumerable<long> oids, bool recycling)
        {
            QueryFilter queryFilter = new QueryFilter()
            {
                ObjectIDs = oids.ToArray()
            };

            return table.Search(queryFilter, recycling);
        }

        /// <summary>
        /// Get the specified field value from a row, returns null if value is null or DBNull.Value
        /// </summary>
        /// <param name="row">The row on which to search for the field.</param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static short? GetShort(this Row row, string fieldName)
        {
            int fIndex = row.FindField(fieldName);
            if (fIndex >= 0)
            {
                object val = row[fIndex];
                // The value is unboxed directly as short, so the field must hold a short. Null,
                // DBNull or a missing field give null.
                return (val is null || val is DBNull) ? null : (short?)(short)val;
            }
            return null;
        }

        /// <summary>
        ///  Get the specified field value from a row, returns null if value is null or DBNull.Value
        /// </summary>
        /// <param name="row">The row on which to search for the field.</param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static int? GetInt(this Row row, string fieldName)
        {
            int fIndex = row.FindField(fieldName);
            if (fIndex >= 0)
            {
                object val = row[fIndex];
                // A short or int value is converted; a missing field gives null.
                return (val is null || val is DBNull) ? null : (int?)Convert.ToInt32(val);
            }
            return null;
        }

        public static string GetString(this Row row, string fieldName)
        {
            int fIndex = row.FindField(fieldName);
            if (fIndex >= 0)
            {
                object val = row[fIndex];
                // The value is cast to string, so the field must hold text. Null, DBNull or a
                // missing field give null.
                return (val is null || val is DBNull) ? null : (string)val;
            }
            return null;
        }
    }
}
