/*
 * Builds a connectivity suite for one geometric network, checking edge-to-edge connections
 * filtered by junction subtypes. It reads the network definition and turns each qualifying
 * connectivity rule into one or two EdgeToEdgeJunctionGenerateData entries, one for each
 * direction. Each entry holds the two opened edge classes, their subtype where clauses and the
 * junction filters. It then converts the entries into ConnectivityTestData. Tests whose parameter
 * strings repeat are dropped, and the rest go into a suite titled after the network.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    using SelviTix.GeoData.Sentry.Data;
    using SelviTix.GeoData.Sentry.Data.Connectivity;
    using SelviTix.GeoData.Common.DataAccess;
    using ArcGIS.Core.Data;
    using SelviTix.GeoData.Sentry.Common;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using System.Text;
    using SelviTix.GeoData.Sentry.GDBDefinition;
using SelviTix.GeoData.Sentry.GDBDefinition.Model;

    /// <summary>
    /// This holds one direction of one edge-to-edge rule. Edge1 becomes the divider and Edge2
    /// becomes the divided class of the resulting test.
    /// </summary>
    public class EdgeToEdgeJunctionGenerateData
    {
        public FeatureClass Edge1FeatureClass { get; set; }
        public FeatureClass Edge2FeatureClass { get; set; }
        public string Edge1WhereClause { get; set; }
        public string Edge2WhereClause { get; set; }
        public string Edge2SubtypeField { get; set; }
        public string Edge1SubtypeField { get; set; }
        public List<ConnectivityFilter> Filters
        {
            get { return filters; }
            set { filters = value; }
        }
        public Dictionary<string, JunctionSubtypeWhere> JunctionWhereClauses
        {
            get { return junctionWhereClauses; }
            set { junctionWhereClauses = value; }
        }
        /// <summary>
        /// Both collections start empty, so the generator can add to them without null checks.
        /// </summary>
        private List<ConnectivityFilter> filters = new List<ConnectivityFilter>();
        private Dictionary<string, JunctionSubtypeWhere> junctionWhereClauses =
            new Dictionary<string, JunctionSubtypeWhere>();
    }

    /// <summary>
    /// Collects the distinct subtype codes allowed for one junction class and renders them as a
    /// single IN clause on that class's subtype field.
    /// </summary>
    public class JunctionSubtypeWhere
    {
        private readonly System.Collections.ArrayList subtypeValues = new System.Collections.ArrayList();
        private readonly string junctionClassName;
        private readonly string subtypeField;

        public JunctionSubtypeWhere(string junctionClassName, string subtypeField)
        {
            this.junctionClassName = junctionClassName;
            this.subtypeField = subtypeField;
        }

        public void AddSubtypeValue(int value)
        {
            // Repeated codes are ignored. ArrayList.Contains compares the boxed integers by value,
            // so adding 3 twice keeps a single 3.
            if (!subtypeValues.Contains(value))
            {
                subtypeValues.Add(value);
            }
        }

        public string JunctionClassName
        {
            get { return junctionClassName; }
        }

        public string WhereClause
        {
            get
            {
                // For example, with field SUBTYPECD and values 1 and 3, the loop gives "SUBTYPECD
                // IN (1,3,". The trailing comma is removed and the ")" is appended, giving
                // "SUBTYPECD IN (1,3)".
                StringBuilder whereClause = new StringBuilder(subtypeField + " IN (");
                foreach (int value in subtypeValues)
                {
                    whereClause.Append(value);
                    whereClause.Append(",");
                }
                whereClause.Remove(whereClause.Length - 1, 1);
                whereClause.Append(")");
                return whereClause.ToString();
            }
        }

    }

    public class EdgeToEdgeWithFilterGenerator : ConnectivityGenerator, ISuiteGenerator
    {

        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var interFeatClassData = new List<EdgeToEdgeJunctionGenerateData>();
            ConnectivityTestDataCollection dataTests = new ConnectivityTestDataCollection();

            // The generator data must be of type GNConnectivityGeneratorData. Any other type makes
            // this cast throw InvalidCastException.
            GNConnectivityGeneratorData gnData = (GNConnectivityGeneratorData)generatorData;
            // The network definition is read from the session's geodatabase. The gdb parameter is
            // used only to open edge classes by their class IDs.
            Geodatabase gdb1 = SessionManager.Instance.GeodatabaseManager.Db.Workspace;
            GDBDefinitionManager gdbDefMan = new GDBDefinitionManager(gdb1);
            DEGeometricNetwork defin = gdbDefMan.GetGeometricNetworkInfo(gnData.GeometricNetwork);
            var definD = defin.FeatureClassNames.Select((string f) => { return gdbDefMan.GetFeatureClassInfo(f); });

            foreach (DEGeometricNetworkConnectivityRule rule in defin.ConnectivityRules)
            {
                // Only rules with positive From and To class IDs and at least one junction subtype
                // are used. All other rules produce nothing.
                if (rule.FromClassID > 0 && rule.ToClassID > 0 && rule.JunctionSubtypes.Any())
                {
                    EdgeToEdgeJunctionGenerateData data = new EdgeToEdgeJunctionGenerateData();
                    // In the first entry, Edge1 is the rule's To class and Edge2 is its From
                    // class.
                    data.Edge1FeatureClass = ((LhFeatureClass)gdb.GetDataset(rule.ToClassID)).OpenFeatureClass(gdb.WorkspaceCache);
                    data.Edge1SubtypeField = data.Edge1FeatureClass.GetDefinition().GetSubtypeField();
                    data.Edge2FeatureClass =
                        ((LhFeatureClass)gdb.GetDataset(rule.FromClassID)).OpenFeatureClass(gdb.WorkspaceCache);
                    data.Edge2SubtypeField = data.Edge2FeatureClass.GetDefinition().GetSubtypeField();
                    // For example, subtype field SUBTYPECD with ToEdgeSubtypeCode 2 gives
                    // "SUBTYPECD = 2". A class without a subtype field keeps a null clause.
                    if (!string.IsNullOrEmpty(data.Edge1SubtypeField))
                        data.Edge1WhereClause = data.Edge1SubtypeField + " = " +
                                                rule.ToEdgeSubtypeCode;
                    if (!string.IsNullOrEmpty(data.Edge2SubtypeField))
                        data.Edge2WhereClause = data.Edge2SubtypeField + " = " +
                                                rule.FromEdgeSubtypeCode;
                    // This fills the entry's dictionary with junction where clauses for this rule.
                    // Each of them becomes a filter on its junction class.
                    AddJunctionFeatureClassforEdgeRule(gdb, rule, data.JunctionWhereClauses);
                    foreach (KeyValuePair<string, JunctionSubtypeWhere> kv in data.JunctionWhereClauses)
                    {
                        JunctionSubtypeWhere subtypeWhere = kv.Value;
                        data.Filters.Add(new ConnectivityFilter(subtypeWhere.JunctionClassName, subtypeWhere.WhereClause));
                    }
                    interFeatClassData.Add(data);
                    // The second entry swaps the roles, making the From class Edge1, so the rule
                    // is tested in both directions.
                    data = new EdgeToEdgeJunctionGenerateData();
                    data.Edge1FeatureClass = ((LhFeatureClass)gdb.GetDataset(rule.FromClassID)).OpenFeatureClass(gdb.WorkspaceCache);
                    data.Edge1SubtypeField = data.Edge1FeatureClass.GetDefinition().GetSubtypeField();
                    data.Edge2FeatureClass = ((LhFeatureClass)gdb.GetDataset(rule.ToClassID)).OpenFeatureClass(gdb.WorkspaceCache);
                    data.Edge2SubtypeField = data.Edge2FeatureClass.GetDefinition().GetSubtypeField();
                    // In the reversed entry the Edge1 clause is left null when its subtype field
                    // is empty; the Edge2 clause is only used when its field is set.
                    if (!string.IsNullOrEmpty(data.Edge1SubtypeField))
                        data.Edge1WhereClause = data.Edge1SubtypeField + " = " +
                                                rule.FromEdgeSubtypeCode;
                    data.Edge2WhereClause = data.Edge2SubtypeField + " = " +
                                            rule.ToEdgeSubtypeCode;
                    // The reversed entry and its junction filters are added only when its Edge2
                    // class has a subtype field.
                    if (!string.IsNullOrEmpty(data.Edge2SubtypeField))
                    {
                        AddJunctionFeatureClassforEdgeRule(gdb, rule, data.JunctionWhereClauses);
                        foreach (KeyValuePair<string, JunctionSubtypeWhere> kv in data.JunctionWhereClauses)
                        {
                            JunctionSubtypeWhere subtypeWhere = kv.Value;
                            data.Filters.Add(new ConnectivityFilter(subtypeWhere.JunctionClassName, subtypeWhere.WhereClause));
                        }
                        interFeatClassData.Add(data);
                    }
                }
            }
            // dedupeDataTests records every test built. A test goes into dataTests only if no
            // earlier test had the same ParamatersAsString, so the first occurrence wins and later
            // equal tests are dropped.
            ConnectivityTestDataCollection dedupeDataTests = new ConnectivityTestDataCollection();
            foreach (EdgeToEdgeJunctionGenerateData data in interFeatClassData)
            {
                // The divider comes from Edge1 and the divided class from Edge2. Each has no
                // columns, its subtype where clause, and its subtype field as the single extra
                // field.
                TableTestData divider = new TableTestData(data.Edge1FeatureClass.GetShortName(), new string[0], data.Edge1WhereClause, new string[] { data.Edge1SubtypeField });
                TableTestData divided = new TableTestData(data.Edge2FeatureClass.GetShortName(), new string[0], data.Edge2WhereClause, new string[] { data.Edge2SubtypeField });

                // The tolerance flag comes straight from the generator data.
                ConnectivityTestData testData = new ConnectivityTestData(divider, divided,
                    TestDataType.EdgeToEdgeWithFilters, data.Filters.ToArray(), gnData.UseTolerance);

                bool found = false;
                foreach (ConnectivityTestData tData in dedupeDataTests)
                {
                    if (tData.ParamatersAsString == testData.ParamatersAsString)
                    {
                        found = true;
                    }
                }
                dedupeDataTests.Add(testData);
                if (!found)
                {
                    dataTests.Add(testData);
                }
            }

            // The title and description are built from the network name rather than read from the
            // settings.
            SuiteRunData suiteData = new SuiteRunData("Geometric Network Connectivity Suite (Edge - Edge With Junction Filter) - " + gnData.GeometricNetwork,
                "Auto Generated suite built from Geometric Network " + gnData.GeometricNetwork + ".");
            foreach (ConnectivityTestData data in dataTests)
            {
                suiteData.Add(data);
            }
            return suiteData;
        }
    }
}
