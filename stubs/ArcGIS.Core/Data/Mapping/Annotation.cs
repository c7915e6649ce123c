// Stand-in for the ArcGIS Pro SDK's annotation classes (see Data/Geodatabase.cs): a dataset of Kind
// 'AnnotationFeatureClass' in the store opens as these; their shapes are polygons.
using GdbStorage;

namespace ArcGIS.Core.Data.Mapping
{
    public sealed class AnnotationFeatureClass : FeatureClass
    {
        internal AnnotationFeatureClass(Geodatabase geodatabase, DatasetInfo info) : base(geodatabase, info) { }
    }

    public sealed class AnnotationFeatureClassDefinition : FeatureClassDefinition
    {
        internal AnnotationFeatureClassDefinition(Geodatabase geodatabase, DatasetInfo info) : base(geodatabase, info) { }
    }
}
