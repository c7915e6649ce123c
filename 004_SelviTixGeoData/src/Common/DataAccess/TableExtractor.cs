/*
 * Builds the list of readable tables in a geodatabase, plus one domain entry for each subtyped
 * table that lists its subtype codes. ExtractTablesAndSubtypes runs two passes into the same
 * output lists: standalone table definitions first, then relationship class definitions. Each
 * dataset is opened, filtered by select permission and owner prefix, and turned into an LhTable. A
 * failure on a single dataset is logged and skipped. A failure of a pass as a whole is rethrown as
 * LhGdbException. Column subtype domains are attached before the subtype domain entry is added.
 */
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class TableExtractor : ITableExtractor
    {
        /// <summary>
        /// Owner prefix for dataset names; null or empty switches the ownership filter off.
        /// </summary>
        private readonly string dbOwner;

        public TableExtractor(string dbOwner)
        {
            this.dbOwner = dbOwner;
        }

        public void ExtractTablesAndSubtypes(Geodatabase workspace, out List<LhTable> tablesList, out List<DomainEntry> subtypeDomains)
        {
            // Both passes append to these lists, so relationship tables follow the standard tables
            // in order.
            tablesList = new List<LhTable>();
            subtypeDomains = new List<DomainEntry>();

            try
            {
                ExtractStandardTables(workspace, tablesList, subtypeDomains);
            }
            catch (Exception e)
            {
                // Reached only when the pass itself fails, for example while reading definitions,
                // because per-table errors are caught inside it.
                throw new LhGdbException("Error occured extracting tables and subtypes", e);
            }

            try
            {
                ExtractAllRelationAttributedTables(workspace, tablesList, subtypeDomains);
            }
            catch (Exception e)
            {
                throw new LhGdbException("Error occured extracting standalone relationship tables and subtypes",
                    e);
            }
        }

        private void ExtractAllRelationAttributedTables(Geodatabase workspace, List<LhTable> tablesList,
            List<DomainEntry> subtypeDomains)
        {
            IReadOnlyList<RelationshipClassDefinition> relationalClassDefs = workspace.GetDefinitions<RelationshipClassDefinition>();

            foreach (RelationshipClassDefinition relationalClassDef in relationalClassDefs)
            {
                try
                {
                    // Opened as a RelationshipClass; the shared helper keeps it only if it is also
                    // a Table.
                    ExtractTablesAndSubtypes(workspace.OpenDataset<RelationshipClass>(relationalClassDef.GetName()), tablesList, subtypeDomains);
                }
                catch (Exception e)
                {
                    // Logged and skipped, so one unreadable relationship class does not stop the
                    // rest of the pass.
                    Logger.Error(String.Format("Error occured extracting dataset: {0} ", relationalClassDef.GetName()), e);
                }
            }
        }

        private void ExtractStandardTables(Geodatabase workspace, List<LhTable> tablesList,
            List<DomainEntry> subtypeDomains)
        {
            IReadOnlyList<TableDefinition> tableDefs = workspace.GetDefinitions<TableDefinition>();

            foreach (TableDefinition tableDef in tableDefs)
            {
                try
                {
                    ExtractTablesAndSubtypes(workspace.OpenDataset<ArcGIS.Core.Data.Table>(tableDef.GetName()), tablesList, subtypeDomains );
                }
                catch (Exception e)
                {
                    // The name comes from the definition, because the open itself may be what
                    // failed.
                    Logger.Error(String.Format("Error occured extracting table: {0} ", tableDef.GetName()), e);
                }
            }
        }

        /// <summary>
        /// extract the tables and subtype domains from this table.
        /// if subtype is set, creates a domain for it too.
        /// </summary>
        /// <param name="dataset">dataset to extract from</param>
        /// <param name="tables">list of accepted tables</param>
        /// <param name="subtypeDomains">list of subtypedomains</param>
        private void ExtractTablesAndSubtypes(Dataset dataset, List<LhTable> tables, List<DomainEntry> subtypeDomains)
        {
            // Null datasets and dataset types other than Table or RelationshipClass are ignored
            // without error.
            if (dataset != null)
            {
                if (dataset.Type == DatasetType.Table || dataset.Type == DatasetType.RelationshipClass )
                {
                    ArcGIS.Core.Data.Table table = dataset as ArcGIS.Core.Data.Table;
                    if (table != null)
                    {
                        TableDefinition tableDef = table.GetDefinition();

                        //filter tables using select permissions and ownership
                        if (EsriPermissionsUtil.HasSelectPermissions(dataset) && IsOwnerOfDataset(dataset))
                        {
                            //find the subtype field
                            String subtypeFieldName = String.Empty;

                            IReadOnlyList<ArcGIS.Core.Data.Field> fields = tableDef.GetFields();
                            List<LhColumn> columns = new List<LhColumn>();

                            for (int i = 0; i < fields.Count; i++)
                            {
                                ArcGIS.Core.Data.Field field = fields[i];
                                // Fields that fail IsFieldTypeValid become neither columns nor
                                // candidates for the subtype field.
                                if (LhGeodatabase.IsFieldTypeValid(field))
                                {
                                    //set TableColumns
                                    columns.Add(new LhColumn(field.Name, field.FieldType));

                                    // Matched case-insensitively, and subtypeFieldName keeps the
                                    // field's own spelling; a field SubtypeCD matches SUBTYPECD.
                                    if (field.Name.ToUpper() == tableDef.GetSubtypeField().ToUpper())
                                    {
                                        subtypeFieldName = field.Name;
                                    }
                                }
                            }

                            // The table is added even when it has no subtype field.
                            LhTable lhTable = new LhTable(dataset.GetName(), table);
                            tables.Add(lhTable);
                            Logger.Info("Added Table: " + dataset.GetName());

                            if (!String.IsNullOrEmpty(tableDef.GetSubtypeField()))
                            {
                                AddSubtypeDomain(tableDef, subtypeFieldName, columns, lhTable,
                                    subtypeDomains);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With dbOwner "gis", the name "GIS.Parcels" is lowercased to "gis.parcels" and accepted,
        /// while "sde.Parcels" is rejected. Only the dataset name is lowercased before the prefix
        /// test.
        /// </summary>
        private bool IsOwnerOfDataset(Dataset dataset)
        {
            bool result = false;

            if (dataset != null)
            {
                // for File geodatabases, there is no owner, nor can there be
                result = String.IsNullOrEmpty(dbOwner) || dataset.GetName().ToLower().StartsWith(dbOwner);
            }
            return result;
        }

        /// <summary>
        /// Builds one DomainEntry named after the dataset and its subtype field, with the subtype
        /// codes as its values. For example, table GIS.Valves with field SUBTYPECD and subtypes 1,
        /// 2 and 3 yields GIS.Valves.SUBTYPECD with values 1, 2, 3.
        /// </summary>
        private static void AddSubtypeDomain(TableDefinition tableDef, string subtypeFieldName, List<LhColumn> columns, LhDataset dataset, List<DomainEntry> subtypeDomains)
        {
            if (!String.IsNullOrEmpty(tableDef.GetSubtypeField()))
            {
                List<object> codedValues = new List<object>();
                foreach (Subtype subtype in tableDef.GetSubtypes())
                {
                    //domain subtype knowledge requires that the columns know the subtypes already
                    UpdateColumnWithSubtype(tableDef, subtype.GetCode(), columns);
                    codedValues.Add(subtype.GetCode());
                }

                //for subtype domains, there is only a single  valid value (the code)
                string fullName = dataset.Name + "." + subtypeFieldName;
                subtypeDomains.Add(new DomainEntry(fullName, codedValues.ToArray()));

                Logger.Debug("Added Subtype Domain: " + fullName);
            }
        }

        /// <summary>
        /// This is written to adjust the this.columns instead of this.lhTable to resolve a timing issue.
        /// </summary>
        private static void UpdateColumnWithSubtype(TableDefinition tableDef, int code, List<LhColumn> columns)
        {
            // First finds a match because the code was taken from this same definition's subtype
            // list.
            Subtype subtype = tableDef.GetSubtypes().First(w => w.GetCode() == code);

            foreach (LhColumn column in columns)
            {
                // Finds each column's field by case-insensitive name and asks for its domain under
                // this subtype. A field with no domain for the subtype adds nothing.
                Domain domain = tableDef.GetFields().FirstOrDefault(w => w.Name.ToUpper() == column.Name.ToUpper()).GetDomain(subtype);
                if (domain != null)
                {
                    // Adds one entry per column per subtype that has a domain. A column with
                    // domains for subtypes 1 and 3 ends up with two entries.
                    column.SubtypedDomains.Add(new SubtypedDomain(domain.GetName(), code));
                }
            }
        }
    }
}
