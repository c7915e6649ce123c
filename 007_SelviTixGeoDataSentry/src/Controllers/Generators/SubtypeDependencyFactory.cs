/*
 * Turns one dataset into subtype dependency test entries, one for each subtyped domain on each of
 * its columns. CreateData opens the dataset's definition through the geodatabase workspace cache
 * and reads its subtype field and codes via LhSubtypes. Each entry records the dataset name with
 * the column and subtype field, the subtype code, its description and the domain name. Datasets
 * without a subtype field, or with at most one subtype code, produce an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Subtype dependency factory
    /// </summary>
    internal class SubtypeDependencyFactory : ISubtypeDependencyFactory
    {

        /// <summary>
        /// The geodatabase is kept so that GetDefinition can open datasets through its
        /// WorkspaceCache.
        /// </summary>
        internal SubtypeDependencyFactory(ILhGeodatabase geodatabase)
        {
            Geodatabase = geodatabase;
        }

        /// <summary>
        /// Geodatabase
        /// </summary>
        internal ILhGeodatabase Geodatabase { get; set; }


        /// <summary>
        /// Creates the dependency data from the provided <see cref="LhDataset"/>
        /// </summary>
        /// <param name="lhDataset"></param>
        /// <returns></returns>
        public SubtypeDependencyData[] CreateData(LhDataset lhDataset)
        {
            List<SubtypeDependencyData> generatedData = [];

            var table = GetDefinition(lhDataset);
            // An empty or null subtype field means the dataset is not subtyped, and the method
            // returns an empty array.
            if (!string.IsNullOrEmpty(table.GetSubtypeField()))
            {
                ILhSubtypes subtypes = new LhSubtypes(table);
                // With zero or one subtype code there is nothing for a domain to depend on, so no
                // entries are made.
                if (subtypes.SubtypeCodes.Length > 1)
                {
                    // Only columns with at least one subtyped domain are kept; for example, a
                    // column with three subtyped domains yields three entries below.
                    var dataset = lhDataset.Columns.Where(column => column.SubtypedDomains.Count > 0).Select(
                        column
                            => new
                            {
                                Domains = column.SubtypedDomains,
                                ColumnName = column.Name
                            });

                    foreach (var data in dataset)
                    {
                        foreach (var domain in data.Domains)
                        {
                            generatedData.Add(new SubtypeDependencyData
                            {
                                TableOne = new TableTestData(lhDataset.Name, new string[] { data.ColumnName, subtypes.SubtypeField }),
                                SubtypeCode = domain.SubtypeCode,
                                SubtypeDescription = subtypes[domain.SubtypeCode],
                                DomainName = domain.DomainName
                            }

                               );
                        }
                    }
                }
            }
            return generatedData.ToArray();
        }

        /// <summary>
        /// Feature classes are opened as feature classes and every other dataset as a table, so
        /// each kind of dataset gets its matching definition type.
        /// </summary>
        private TableDefinition GetDefinition(LhDataset lhDataset)
        {
            if (lhDataset is LhFeatureClass)
            {
                return
                    Geodatabase.WorkspaceCache.OpenFeatureClass((LhFeatureClass)lhDataset)
                        .GetDefinition();
            }

            return
                Geodatabase.WorkspaceCache.OpenTable(lhDataset).GetDefinition();
        }
    }
}
