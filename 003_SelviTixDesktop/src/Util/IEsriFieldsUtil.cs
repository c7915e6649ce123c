/*
 * Declares field helpers for geodatabase rows and features. They set values, either reporting a
 * result or checking an expected field type, and apply subtype defaults. They also read values
 * directly or in try form, check that a table or feature class has a field, copy values between
 * objects, and list valid field names, with a per-field type check.
 */
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.Util
{
    public interface IEsriFieldsUtil
    {
        bool SetField(IObject obj, string fieldName, object value);
        void SetField(IObject obj, string fieldName, object value, esriFieldType expectedFieldType);
        void SetSubtypeAndDefaults(IObject obj, int subtypeIndex, int subtypeCode);
        object GetFieldValue(IObject feature, string fieldName);
        bool TryGetFieldValue(IObject row, string fieldName, out object value);
        bool IsFieldSupported(IFeatureClass featureClass, string fieldName);
        bool IsFieldSupported(ITable table, string fieldName);
        void CopyFieldValues(IObject originalObject, IObject newObject);
        void CopyExistingFieldValues(IFeature originalFeature, IFeature newFeature);
        string[] GetNamesOfValidFields(IObject dataset);
        string[] GetNamesOfValidFields(IFeatureClass featureClass);
        string[] GetNamesOfValidFields(ITable table);
        bool IsFieldValidType(IField field);
        bool TrySetField(IObject obj, string fieldName, object value);
    }
}
