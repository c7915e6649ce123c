/*
 * Builds an automatically generated suite of junction-to-edge connectivity tests for the one
 * geometric network named in the generator data. Generate reads the network's definition and picks
 * its simple and complex junction classes. It hands them to BuildJuntionToEdgeFilters, which fills
 * a shared filter list for each junction subtype: one filter per entry from
 * GetRulesByClassAndSubtype, then, through AddOtherEdges, one per edge class that no entry names.
 * Each filter becomes a ConnectivityTestData, tests with a repeated parameter string are dropped,
 * and the rest go into a SuiteRunData titled with the network name.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.GDBDefinition;
using SelviTix.GeoData.Sentry.GDBDefinition.Model;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class JunctionEdgeGenerator : ConnectivityGenerator, ISuiteGenerator
    {
        /// <summary>
        /// Expects generatorData to be a GNConnectivityGeneratorData, or the cast throws
        /// InvalidCastException. The network definition is read from the session's current
        /// workspace rather than from gdb, while the feature classes themselves are opened through
        /// gdb.
        /// </summary>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var junctionToEdgeFilters = new List<JunctionToEdgeFilter>();
            var generatedTests = new ConnectivityTestDataCollection();

            var data = (GNConnectivityGeneratorData)generatorData;

            var esriGdb = SessionManager.Instance.GeodatabaseManager.Db.Workspace;
            var gdbDefMan = new GDBDefinitionManager(esriGdb);
            var geometricNetworkInfo = gdbDefMan.GetGeometricNetworkInfo(data.GeometricNetwork);

            //Get GN Feature class info
            var featureClassInfos = geometricNetworkInfo.FeatureClassNames.Select(x => gdbDefMan.GetFeatureClassInfo(x));
            // featureClassInfos is a deferred Select, so this filter and every later enumeration
            // of featureClassInfos call GetFeatureClassInfo again for each name.
            var junctionFCs = featureClassInfos.Where(w => w.FeatureType == "esriFTSimpleJunction" || w.FeatureType == "esriFTComplexJunction");

            // Fills junctionToEdgeFilters in place, and its order decides which of two equal tests
            // is kept below.
            BuildJuntionToEdgeFilters(gdb, geometricNetworkInfo, junctionFCs, featureClassInfos, junctionToEdgeFilters);
            var tempTests = new ConnectivityTestDataCollection();

            foreach (var filter in junctionToEdgeFilters)
            {
                // In every filter built here, Edge1 is the junction side and Edge2 the edge side,
                // and each side's subtype field is passed as the only element of its array
                // argument.
                var feature1Data = new TableTestData(filter.Edge1FeatureClass.GetShortName(), new string[] { },
                    filter.Edge1WhereClause, new string[] { filter.Edge1SubtypeField });
                var feature2Data = new TableTestData(filter.Edge2FeatureClass.GetShortName(), new string[] { },
                    filter.Edge2WhereClause, new string[] { filter.Edge2SubtypeField });
                var junctionEdgeData = new ConnectivityTestData(feature1Data, feature2Data, TestDataType.JunctionToEdge, data.UseTolerance);

                // Compares against every test seen so far, so the first filter giving a parameter
                // string wins. For example, two entries for one junction subtype that open the
                // same edge class with no edge subtype field give the same string, and only the
                // first is kept.
                var isDup = false;
                foreach (ConnectivityTestData existingTest in tempTests)
                {
                    if (existingTest.ParamatersAsString == junctionEdgeData.ParamatersAsString)
                    {
                        isDup = true;
                    }
                }

                // tempTests receives every test, repeats included, so later filters are still
                // compared against all earlier ones.
                tempTests.Add(junctionEdgeData);

                if (!isDup)
                {
                    generatedTests.Add(junctionEdgeData);
                }
            }

            var dataCollection =
                new SuiteRunData("Geometric Network Connectivity Suite (Junction - Edge) - " +
                                  data.GeometricNetwork,
                    "Auto Generated suite built from Geometric Network " +
                    data.GeometricNetwork + ".");

            foreach (var test in generatedTests)
            {
                dataCollection.Add(test);
            }

            return dataCollection;
        }

        /// <summary>
        /// Skips the network's orphan junction class and walks the subtypes of every other junction
        /// class; a class whose definition reports no subtypes adds no filters. For each subtype,
        /// the junction side is limited by "field = code" when the class has a subtype field, and
        /// by an empty clause otherwise.
        /// </summary>
        private static void BuildJuntionToEdgeFilters(ILhGeodatabase gdb, DEGeometricNetwork gnDef, IEnumerable<DEFeatureClassInfo> junctionFCInfos, IEnumerable<DEFeatureClassInfo> featureClassInfos, ICollection<JunctionToEdgeFilter> filterList)
        {
            foreach (var fcInfo in junctionFCInfos)
            {
                if (fcInfo.Name != gnDef.OrphanJunctionFeatureClassName)
                {
                    var fc = gdb.FeatureClasses[fcInfo.Name].OpenFeatureClass(gdb.WorkspaceCache);

                    var fcDef = fc.GetDefinition();
                    foreach (var subtype in fcDef.GetSubtypes())
                    {
                        // Only the values are read, for their EdgeClassId, EdgeClassName,
                        // SubtypeField and CreateWhereClause. An empty result skips both the
                        // per-entry filters and AddOtherEdges for this subtype.
                        var edgeWhereClauses = GetRulesByClassAndSubtype(gdb, fc, gnDef, subtype.GetCode());

                        if (edgeWhereClauses.Count > 0)
                        {
                            var subtypeField = fcDef.GetSubtypeField();

                            var edgeWhereClause = "";
                            if (!string.IsNullOrEmpty(subtypeField))
                            {
                                // For example, a subtype field SUBTYPECD and subtype code 3 give
                                // "SUBTYPECD = 3".
                                edgeWhereClause = subtypeField + " = " + subtype.GetCode();
                            }


                            foreach (var dic in edgeWhereClauses)
                            {
                                var f = new JunctionToEdgeFilter
                                {
                                    Edge1FeatureClass = fc,
                                    Edge1SubtypeField = subtypeField,
                                    Edge1WhereClause = edgeWhereClause
                                };

                                // The edge class is found by matching each feature class's DSID to
                                // EdgeClassId. When none matches, FirstOrDefault returns a default
                                // pair whose Value is null, and the OpenFeatureClass call then
                                // throws NullReferenceException.
                                var edge2Where = dic.Value;

                                //Open Feature Class from geodatabse
                                var featureClass2 =
                                    gdb.FeatureClasses
                                            .FirstOrDefault(w => w.Value.DSID == edge2Where.EdgeClassId)
                                            .Value.OpenFeatureClass(gdb.WorkspaceCache);

                                f.Edge2FeatureClass = featureClass2;

                                //Build the subtype

                                if (!string.IsNullOrEmpty(edge2Where.SubtypeField))
                                {
                                    f.Edge2SubtypeField = edge2Where.SubtypeField;
                                    // Set only when the entry has a subtype field; otherwise
                                    // Edge2SubtypeField and Edge2WhereClause stay null.
                                    f.Edge2WhereClause = edge2Where.CreateWhereClause(SubtypeWhere.WhereType.NotIn);
                                }
                                
                                filterList.Add(f);
                            }
                        }

                        //If there is any edges to check
                        if (edgeWhereClauses.Count > 0)
                        {
                            // Edge classes are chosen from all network classes by FeatureType,
                            // simple or complex edge, and are re-queried for each junction
                            // subtype.
                            var edgeFCs = featureClassInfos.Where(w =>
                                w.FeatureType == "esriFTSimpleEdge" || w.FeatureType == "esriFTComplexEdge");
                            //Now add all the edge types where edge is not in any of the dictionary.
                            AddOtherEdges(gdb, gnDef, fc, subtype.GetCode(), edgeWhereClauses, filterList, edgeFCs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one filter for each edge class whose short name equals the EdgeClassName of no
        /// entry, so edge classes that the entries leave out still get a test. For example, if the
        /// entries name only Main in a network with edge classes Main and Service, one filter is
        /// added, for Service. These filters set the edge class's subtype field but leave
        /// Edge2WhereClause null.
        /// </summary>
        private static void AddOtherEdges(ILhGeodatabase gdb, DEGeometricNetwork geometricNetwork, FeatureClass junctionFeatureClass,
            int subtypeCode, IDictionary<string, SubtypeWhere> edgeWhereClauses, ICollection<JunctionToEdgeFilter> filterList,
            IEnumerable<DEFeatureClassInfo> edgeFCs)
        {
            foreach (var edgeFC in edgeFCs)
            {
                // Matching is exact string equality between this short name and each entry's
                // EdgeClassName.
                var edgeName = GetShortName(edgeFC.Name);
                var edgeId = edgeFC.DSID;
                var found = false;
                foreach (var dic in edgeWhereClauses)
                {
                    if (dic.Value.EdgeClassName == edgeName)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    var subtypeField = junctionFeatureClass.GetDefinition().GetSubtypeField();

                    var edgeWhereClause = "";
                    if (!string.IsNullOrEmpty(subtypeField))
                    {
                        edgeWhereClause = subtypeField + " = " + subtypeCode;
                    }

                    var f = new JunctionToEdgeFilter();
                    f.Edge1FeatureClass = junctionFeatureClass;
                    f.Edge1SubtypeField = subtypeField;
                    f.Edge1WhereClause = edgeWhereClause;

                    //Open Feature Class from geodatabase
                    var featureClass2 = gdb.FeatureClasses.FirstOrDefault(w => w.Value.DSID == edgeId)
                        .Value.OpenFeatureClass(gdb.WorkspaceCache);

                    f.Edge2FeatureClass = featureClass2;
                    f.Edge2SubtypeField = featureClass2.GetDefinition().GetSubtypeField();

                    filterList.Add(f);
                }
            }
        }
    }

    /// <summary>
    /// Pairs a junction class and its subtype clause with an edge class and its optional subtype
    /// field and clause. Everywhere in this file, the Edge1 properties hold the junction side
    /// despite their names.
    /// </summary>
    public class JunctionToEdgeFilter
    {
        public FeatureClass Edge1FeatureClass { get; set; }
        public FeatureClass Edge2FeatureClass { get; set; }
        public string Edge1WhereClause { get; set; }
        public string Edge2WhereClause { get; set; }
        public string Edge2SubtypeField { get; set; }
        public string Edge1SubtypeField { get; set; }
    }
}
