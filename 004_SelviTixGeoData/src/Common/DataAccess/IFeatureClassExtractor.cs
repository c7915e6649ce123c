/*
 * Contract for reading a geodatabase's feature classes and their subtype domain entries into two
 * new lists.
 */
using ArcGIS.Core.Data;
using System.Collections.Generic;

namespace SelviTix.GeoData.Common.DataAccess
{
    public interface IFeatureClassExtractor
    {
        void ExtractFeatureClassesAndSubtypes(Geodatabase workspace,
            out List<LhFeatureClass> featureClasses, out List<DomainEntry> subtypeDomains);
    }
}
