/*
 * Contract for reading a geodatabase's tables and their subtype domain entries into two new lists.
 */
using ArcGIS.Core.Data;
using System.Collections.Generic;

namespace SelviTix.GeoData.Common.DataAccess
{
    public interface ITableExtractor
    {
        void ExtractTablesAndSubtypes(Geodatabase workspace, out List<LhTable> tablesList,
            out List<DomainEntry> subtypeDomains);
    }
}
