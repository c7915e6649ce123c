using System;
using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.Desktop.Map.Util;

namespace SelviTix.Desktop.Util
{
    /// <summary>
    /// Single shared instance reached through Instance. Fields are found by name without regard to
    /// case; shape, blob, raster and XML fields are not valid for listing, copying or where clauses.
    /// </summary>
    public class EsriFieldsUtil : IEsriFieldsUtil
    {
        private EsriFieldsUtil() { }
        private static readonly EsriFieldsUtil _instance = new EsriFieldsUtil();
        public static IEsriFieldsUtil Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns false when the object has no field of that name.
        /// </summary>
        public bool SetField(IObject obj, string fieldName, object value)
        {
            int index = obj.Fields.FindField(fieldName);
            if (index < 0)
            {
                return false;
            }
            obj.Value[index] = value;
            return true;
        }

        /// <summary>
        /// Throws when the field is missing or not of the expected type.
        /// </summary>
        public void SetField(IObject obj, string fieldName, object value, esriFieldType expectedFieldType)
        {
            int index = obj.Fields.FindField(fieldName);
            if (index < 0)
            {
                throw new LhException("Field {0} does not exist.", fieldName);
            }
            if (obj.Fields.Field[index].Type != expectedFieldType)
            {
                throw new LhException("Field {0} is not of type {1}.", fieldName, expectedFieldType.ToString());
            }
            obj.Value[index] = value;
        }

        /// <summary>
        /// Writes the subtype code into the subtype field, then each field's default value where it
        /// has one.
        /// </summary>
        public void SetSubtypeAndDefaults(IObject obj, int subtypeIndex, int subtypeCode)
        {
            obj.Value[subtypeIndex] = subtypeCode;
            for (int i = 0; i < obj.Fields.FieldCount; i++)
            {
                IField field = obj.Fields.Field[i];
                if (i != subtypeIndex && field.Editable && field.DefaultValue != DBNull.Value)
                {
                    obj.Value[i] = field.DefaultValue;
                }
            }
        }

        /// <summary>
        /// Throws when the feature has no field of that name.
        /// </summary>
        public object GetFieldValue(IObject feature, string fieldName)
        {
            int index = feature.Fields.FindField(fieldName);
            if (index < 0)
            {
                throw new LhException("Field {0} does not exist.", fieldName);
            }
            return feature.Value[index];
        }

        public bool TryGetFieldValue(IObject row, string fieldName, out object value)
        {
            value = null;
            try
            {
                value = GetFieldValue(row, fieldName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        bool IEsriFieldsUtil.IsFieldSupported(IFeatureClass featureClass, string fieldName)
        {
            return IsFieldSupported(featureClass, fieldName);
        }

        bool IEsriFieldsUtil.IsFieldSupported(ITable table, string fieldName)
        {
            return IsFieldSupported(table, fieldName);
        }

        /// <summary>
        /// True when the feature class has the field and it is of a valid type.
        /// </summary>
        public static bool IsFieldSupported(IFeatureClass featureClass, string fieldName)
        {
            return IsFieldSupported(featureClass.Fields, fieldName);
        }

        public static bool IsFieldSupported(ITable table, string fieldName)
        {
            return IsFieldSupported(table.Fields, fieldName);
        }

        /// <summary>
        /// A where clause comparing the field with the value, e.g. NAME = 'O''Hara', COUNT = 3,
        /// CREATED IS NULL; dates take the literal form of the feature class's geodatabase.
        /// </summary>
        public static string GetFieldValueSyntax(IFeatureClass featureClass, string fieldName, object fieldValue)
        {
            return GetFieldValueSyntax(featureClass.Fields, fieldName, fieldValue,
                date => date.TimeOfDay == TimeSpan.Zero ? MapUtil.GetDateString(featureClass, date) : MapUtil.GetDateTimeString(featureClass, date));
        }

        public static string GetFieldValueSyntax(ITable table, string fieldName, object fieldValue)
        {
            return GetFieldValueSyntax(table.Fields, fieldName, fieldValue,
                date => date.TimeOfDay == TimeSpan.Zero ? MapUtil.GetDateString(table, date) : MapUtil.GetDateTimeString(table, date));
        }

        /// <summary>
        /// Copies every editable field of a valid type between two objects of the same class.
        /// </summary>
        public void CopyFieldValues(IObject originalObject, IObject newObject)
        {
            for (int i = 0; i < newObject.Fields.FieldCount; i++)
            {
                IField field = newObject.Fields.Field[i];
                if (field.Editable && IsFieldValidType(field))
                {
                    newObject.Value[i] = originalObject.Value[i];
                }
            }
        }

        /// <summary>
        /// Copies the editable fields of a valid type that the original feature has under the same
        /// name; the new feature's other fields are left as they are.
        /// </summary>
        public void CopyExistingFieldValues(IFeature originalFeature, IFeature newFeature)
        {
            for (int i = 0; i < newFeature.Fields.FieldCount; i++)
            {
                IField field = newFeature.Fields.Field[i];
                int originalIndex = originalFeature.Fields.FindField(field.Name);
                if (originalIndex >= 0 && field.Editable && IsFieldValidType(field))
                {
                    newFeature.Value[i] = originalFeature.Value[originalIndex];
                }
            }
        }

        public string[] GetNamesOfValidFields(IObject dataset)
        {
            return GetNamesOfValidFields(dataset.Fields);
        }

        public string[] GetNamesOfValidFields(IFeatureClass featureClass)
        {
            return GetNamesOfValidFields(featureClass.Fields);
        }

        public string[] GetNamesOfValidFields(ITable table)
        {
            return GetNamesOfValidFields(table.Fields);
        }

        /// <summary>
        /// False for shape, blob, raster and XML fields.
        /// </summary>
        public bool IsFieldValidType(IField field)
        {
            return IsValidType(field);
        }

        public bool TrySetField(IObject obj, string fieldName, object value)
        {
            try
            {
                return SetField(obj, fieldName, value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsValidType(IField field)
        {
            return field.Type != esriFieldType.esriFieldTypeGeometry
                   && field.Type != esriFieldType.esriFieldTypeBlob
                   && field.Type != esriFieldType.esriFieldTypeRaster
                   && field.Type != esriFieldType.esriFieldTypeXML;
        }

        private static bool IsFieldSupported(IFields fields, string fieldName)
        {
            int index = fields.FindField(fieldName);
            return index >= 0 && IsValidType(fields.Field[index]);
        }

        private static string[] GetNamesOfValidFields(IFields fields)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < fields.FieldCount; i++)
            {
                if (IsValidType(fields.Field[i]))
                {
                    names.Add(fields.Field[i].Name);
                }
            }
            return names.ToArray();
        }

        private static string GetFieldValueSyntax(IFields fields, string fieldName, object fieldValue, Func<DateTime, string> dateLiteral)
        {
            IField field = fields.Field[fields.FindField(fieldName)];
            if (fieldValue == null || fieldValue == DBNull.Value)
            {
                return field.Name + " IS NULL";
            }

            string value;
            switch (field.Type)
            {
                case esriFieldType.esriFieldTypeString:
                case esriFieldType.esriFieldTypeGUID:
                case esriFieldType.esriFieldTypeGlobalID:
                    value = "'" + fieldValue.ToString().Replace("'", "''") + "'";
                    break;
                case esriFieldType.esriFieldTypeDate:
                    value = dateLiteral(Convert.ToDateTime(fieldValue, CultureInfo.InvariantCulture));
                    break;
                default:
                    value = Convert.ToString(fieldValue, CultureInfo.InvariantCulture);
                    break;
            }
            return field.Name + " = " + value;
        }
    }
}
