/*
 * Holds the settings for network connectivity, line-to-line and valence tests and hands each one
 * to its run and report-parameter classes. Filter classes pair a table name with a where clause.
 * Their constructors drop a clause that trims to "IN (0)", so it counts as no filter. The test
 * data classes hold these filters along with their tables and a tolerance flag. Connectivity,
 * UNConnectivity and valence data override Clone to copy tables and filters one by one. Each
 * concrete class overrides CreateRun and CreateReportParametersFactory to pick the run and the
 * report factory for its settings type.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using SelviTix.GeoData.Sentry.Reports;
using SelviTix.GeoData.Sentry.Runs.Connectivity;
using SelviTix.GeoData.Sentry.Runs;
using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.Data.Connectivity
{
    /// <summary>
    /// Adds a terminal code and two terminal field names to a connectivity filter; one built with
    /// the default constructor keeps Terminal at 0, the same value as EndpointType.Any.
    /// </summary>
    public class TerminalConnectivityFilter : ConnectivityFilter
    {
        #region Private Members

        private short _terminal;
        private string _fromTerminalField;
        private string _toTerminalField;

        #endregion

        #region Constructors

        public TerminalConnectivityFilter()
        {
        }

        /// <summary>
        /// Only Terminal is set here; the two field names come only through their properties, so
        /// callers that need them set them after construction, as Clone does.
        /// </summary>
        public TerminalConnectivityFilter(string table, string whereClause, short terminal)
            : base(table, whereClause)
        {
            _terminal = terminal;
        }

        #endregion

        #region Properties

        public short Terminal
        {
            get { return _terminal; }
            set { _terminal = value; }
        }

        public string FromTerminalField
        {
            get { return _fromTerminalField; }
            set { _fromTerminalField = value; }
        }

        public string ToTerminalField
        {
            get { return _toTerminalField; }
            set { _toTerminalField = value; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Overrides the base Clone so the copy keeps its type, terminal and field names; table and
        /// clause pass through the base constructor again, so a clause that trims to "IN (0)" comes
        /// back null in the copy.
        /// </summary>
        public override object Clone()
        {
            return new TerminalConnectivityFilter(Table, WhereClause, Terminal)
            {
                FromTerminalField = _fromTerminalField,
                ToTerminalField = _toTerminalField
            };
        }

        #endregion
    }

    /// <summary>
    /// Pairs a table name with an optional where clause and a Valid flag; a null clause means the
    /// filter narrows nothing.
    /// </summary>
    public class ConnectivityFilter : ICloneable
    {
        /// <summary>
        /// Terminal values a filter compares with; 0 is the "no terminal" the generators store.
        /// </summary>
        public static class EndpointType
        {
            public const short Any = 0;
        }

        #region Constructors

        public ConnectivityFilter()
        {
        }

        public ConnectivityFilter(string table, string whereClause)
        {
            this.table = table;

            // A null or empty clause, or one that is only "IN (0)" after trimming, leaves
            // whereClause null: " IN (0) " is dropped, while "IN (0, 1)" is kept as given.
            if (!string.IsNullOrEmpty(whereClause) && !IsWhereIncludeEverything(whereClause))
                this.whereClause = whereClause;
        }

        #endregion

        #region Private Members

        private string table;

        private string whereClause;

        /// <summary>
        /// Starts true and is not passed on by Clone, so every clone starts with Valid true.
        /// </summary>
        private bool valid = true;

        #endregion

        #region Properties

        /// <summary>
        /// Compares the whole trimmed text with ordinal string equality, so it is case sensitive
        /// and "in (0)" is not matched and is stored as given.
        /// </summary>
        private static bool IsWhereIncludeEverything(string whereClause)
        {
            return whereClause.Trim() == "IN (0)";
        }

        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// Unlike the constructor, the setter stores any value as given, including "IN (0)".
        /// </summary>
        public string WhereClause
        {
            get { return whereClause; }
            set { whereClause = value; }
        }

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            // Goes back through the filtering constructor, so the copy's clause is checked against
            // "IN (0)" once more.
            return new ConnectivityFilter(table, whereClause);
        }
        #endregion
    }

    [Serializable]
    public class ConnectivityTestData : TestData
    {
        #region Static Members

        /// <summary>
        /// Display text for the connectivity types; only EdgeToEdge, JunctionToEdge and
        /// EdgeToEdgeWithFilters get an entry, so an indexer lookup for any other type would throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<TestDataType, string> PresentationNames;

        /// <summary>
        /// Runs once before the type is first used; the dictionary must exist before
        /// InitializePresentationName indexes into it.
        /// </summary>
        static ConnectivityTestData()
        {
            PresentationNames = new Dictionary<TestDataType, string>();
            InitializePresentationName();
        }

        private static void InitializePresentationName()
        {
            PresentationNames[TestDataType.EdgeToEdge] = "Edge To Edge";
            PresentationNames[TestDataType.JunctionToEdge] = "Junction To Edge";
            PresentationNames[TestDataType.EdgeToEdgeWithFilters] = "Edge To Edge with Junction Filters";
        }

        #endregion

        #region Members

        /// <summary>
        /// Starts as an empty array so ParamatersAsString and Clone can loop over it before any
        /// filters are given.
        /// </summary>
        private ConnectivityFilter[] filters = new ConnectivityFilter[0];

        /// <summary>
        /// Set only by the junction constructor; the two-table constructors leave it null.
        /// </summary>
        private TableTestData junction;

        #endregion

        #region Constructors

        public ConnectivityTestData()
        {
        }

        /// <summary>
        /// Passes both tables to the base; filters stay the empty default.
        /// </summary>
        public ConnectivityTestData(TableTestData featureClassOne, TableTestData featureClassTwo, TestDataType testDataType, bool useTolerance)
            : base(featureClassOne, featureClassTwo, testDataType)
        {
            UseTolerance = useTolerance;
        }

        /// <summary>
        /// Chains to the two-table constructor, then replaces the empty filter array with the given
        /// one, keeping the caller's array by reference.
        /// </summary>
        public ConnectivityTestData(TableTestData featureClassOne, TableTestData featureClassTwo, TestDataType testDataType,
            ConnectivityFilter[] filters, bool useTolerance)
            : this(featureClassOne, featureClassTwo, testDataType, useTolerance)
        {
            this.filters = filters;
        }

        /// <summary>
        /// This overload never passes a table to the base, so TableOne and TableTwo stay unset;
        /// Clone copies the junction instead when it is set.
        /// </summary>
        public ConnectivityTestData(TableTestData junction, TestDataType testDataType,
            ConnectivityFilter[] filters, bool useTolerance)
        {
            this.junction = junction;
            // Set through the property because this constructor calls no base constructor that
            // takes the type.
            TestDataType = testDataType;
            this.filters = filters;
            UseTolerance = useTolerance;
        }

        #endregion

        #region Properties

        public ConnectivityFilter[] Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        public bool UseTolerance { get; set; }

        /// <summary>
        /// The test's type, tables, where clauses, filters and tolerance as one line; two tests
        /// that check the same thing give the same text.
        /// </summary>
        public string ParamatersAsString
        {
            // For EdgeToEdge with TableOne "Pipes" where "A=1", no TableTwo, one filter on
            // "Valves" with a null clause and UseTolerance true, the text is "EdgeToEdge|Pipes
            // where A=1|Valves where |True"; a null clause appends nothing and the bool prints as
            // True.
            get
            {
                var text = new System.Text.StringBuilder(TestDataType.ToString());
                foreach (var table in new[] { TableOne, TableTwo })
                {
                    // A missing table adds no segment, so a junction-based test lists only its
                    // filters.
                    if (table != null)
                        text.Append("|").Append(table.Name).Append(" where ").Append(table.WhereClause);
                }

                foreach (var filter in filters)
                    text.Append("|").Append(filter.Table).Append(" where ").Append(filter.WhereClause);

                return text.Append("|").Append(UseTolerance).ToString();
            }
        }

        #endregion

        #region Overrides

        public override object Clone()
        {
            // Both branches clone the tables, so the copy can be edited without touching the
            // source's tables.
            var clone = junction != null
              ? new ConnectivityTestData((TableTestData)junction.Clone(), TestDataType, filters, UseTolerance)
              : new ConnectivityTestData((TableTestData)TableOne.Clone(), (TableTestData)TableTwo.Clone(), TestDataType, UseTolerance);

            // Id is not a constructor argument, so it is copied here and the clone keeps the
            // source's Id.
            clone.Id = Id;

            // Each filter is cloned into a new array that replaces the array the junction branch
            // passed in, so the copy shares no filter objects with the source.
            var f = new List<ConnectivityFilter>();
            foreach (var cf in filters)
            {
                f.Add((ConnectivityFilter)cf.Clone());
            }

            clone.Filters = f.ToArray();

            return clone;
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new ConnectivityReportParametersFactory(this);
        }

        public override TestRun CreateRun()
        {
            return new ConnectivityRun(this);
        }

        #endregion
    }

    /// <summary>
    /// Line-to-line settings fixed to TestDataType.Overlap; they use OverlapRun in place of the
    /// base's default run and supply OverlapParametersFactory for reports.
    /// </summary>
    public class OverlapData : LineToLineData
    {
        public OverlapData() : base(TestDataType.Overlap)
        {
        }

        public override TestRun CreateRun()
        {
            return new OverlapRun(this);
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new OverlapParametersFactory(this);
        }
    }

    /// <summary>
    /// Shared base for the line-to-line tests: it carries GapTolerance and gives OvershootRun as
    /// the default run, which OvershootData also returns.
    /// </summary>
    public abstract class LineToLineData : TestData
    {
        public LineToLineData(TestDataType testType) : base(testType)
        {
        }

        /// <summary>
        /// Stays 0 until set.
        /// </summary>
        public double GapTolerance
        {
            get;
            set;
        }

        public override TestRun CreateRun()
        {
            return new OvershootRun(this);
        }
    }

    /// <summary>
    /// Line-to-line settings fixed to TestDataType.Overshoot, with their own report parameters
    /// factory.
    /// </summary>
    public class OvershootData : LineToLineData
    {
        public OvershootData() : base(TestDataType.Overshoot)
        {
        }

        public override TestRun CreateRun()
        {
            return new OvershootRun(this);
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new OvershootParametersFactory(this);
        }
    }

    /// <summary>
    /// Two filters and a terminal for one edge-to-edge rule; the default constructor creates both
    /// filters so the name and where-clause properties below can be read or set at once.
    /// </summary>
    [Serializable]
    public class ConnectivityFilterPair
    {
        public ConnectivityFilterPair()
        {
            Filter1 = new ConnectivityFilter();
            Filter2 = new ConnectivityFilter();
        }

        public ConnectivityFilter Filter1 { get; set; }

        public ConnectivityFilter Filter2 { get; set; }

        public short Terminal { get; set; }

        /// <summary>
        /// XmlIgnore keeps these pass-through properties out of the XML, since XmlSerializer
        /// already writes Filter1 and Filter2 themselves, so each value is stored once.
        /// </summary>
        [XmlIgnore]
        public string Filter1TableName
        {
            get { return Filter1.Table; }
            set { Filter1.Table = value; }
        }

        [XmlIgnore]
        public string Filter2TableName
        {
            get { return Filter2.Table; }
            set { Filter2.Table = value; }
        }

        [XmlIgnore]
        public string Filter1WhereClause
        {
            get { return Filter1.WhereClause; }
            set { Filter1.WhereClause = value; }
        }

        [XmlIgnore]
        public string Filter2WhereClause
        {
            get { return Filter2.WhereClause; }
            set { Filter2.WhereClause = value; }
        }
    }

    /// <summary>
    /// Settings for the UNConnectivity test: a junction table, terminal-aware junction-to-edge
    /// filters, edge-to-edge filter pairs and a list of edge feature class names.
    /// </summary>
    [Serializable]
    public class UNConnectivityTestData : TestData
    {
        #region Private Members

        private TableTestData junction;

        /// <summary>
        /// These arrays start empty so Clone's loops and ToArray work on an instance made with the
        /// default constructor.
        /// </summary>
        private TerminalConnectivityFilter[] edgeJunctionFilters = new TerminalConnectivityFilter[0];

        private ConnectivityFilterPair[] edgeEdgeFilters = new ConnectivityFilterPair[0];

        private string[] edgeFeatureClasses = new string[0];

        #endregion

        #region Constructors

        public UNConnectivityTestData()
        {
        }

        /// <summary>
        /// The junction goes to the base as the single table with the type fixed to UNConnectivity
        /// and is also kept in the junction field; the three arrays are stored by reference.
        /// </summary>
        public UNConnectivityTestData(TableTestData junction, TerminalConnectivityFilter[] junctionEdgeFilters,
            ConnectivityFilterPair[] edgeEdgeFilters, string[] edgeFCs, bool useTolerance)
            : base(junction, TestDataType.UNConnectivity)
        {
            this.junction = junction;
            edgeJunctionFilters = junctionEdgeFilters;
            this.edgeEdgeFilters = edgeEdgeFilters;
            UseTolerance = useTolerance;
            edgeFeatureClasses = edgeFCs;
        }

        #endregion

        #region Properties
        public string[] EdgeFeatureClasses
        {
            get { return edgeFeatureClasses; }
            set { edgeFeatureClasses = value; }
        }

        public TerminalConnectivityFilter[] JunctionEdgeFilters
        {
            get { return edgeJunctionFilters; }
            set { edgeJunctionFilters = value; }
        }

        public ConnectivityFilterPair[] EdgeEdgeFilters
        {
            get { return edgeEdgeFilters; }
            set { edgeEdgeFilters = value; }
        }

        public bool UseTolerance { get; set; }

        #endregion

        #region Overrides

        public override object Clone()
        {
            // Every junction-edge filter is cloned as a TerminalConnectivityFilter, so its
            // terminal and field names carry over.
            var jf = new List<TerminalConnectivityFilter>();
            foreach (var cf in JunctionEdgeFilters)
                jf.Add((TerminalConnectivityFilter)cf.Clone());

            var ef = new List<ConnectivityFilterPair>();
            // New pair objects are built with cloned filters and the same terminal, so editing the
            // copy's pairs leaves the source's pairs alone.
            foreach (var cf in EdgeEdgeFilters)
                ef.Add(new ConnectivityFilterPair
                {
                    Filter1 = (ConnectivityFilter)cf.Filter1.Clone(),
                    Filter2 = (ConnectivityFilter)cf.Filter2.Clone(),
                    Terminal = cf.Terminal
                });

            // The copy is built from TableOne's clone; edgeFeatureClasses.ToArray() gives it its
            // own array, and Id is set afterwards through the initializer.
            return new UNConnectivityTestData((TableTestData)TableOne.Clone(), jf.ToArray(),
                ef.ToArray(), edgeFeatureClasses.ToArray(), UseTolerance) { Id = Id };
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new UNConnectivityReportParametersFactory(this);
        }

        public override TestRun CreateRun()
        {
            return new UNConnectivityRun(this);
        }

        #endregion
    }

    /// <summary>
    /// A table and optional where clause plus an equality type and a valence number; the clause
    /// gets the same "IN (0)" handling as ConnectivityFilter.
    /// </summary>
    public class ValenceFilter : ICloneable
    {
        #region Constructors

        public ValenceFilter()
        {
        }

        /// <summary>
        /// Equality type and valence keep their defaults here: the enum's zero value and 0.
        /// </summary>
        public ValenceFilter(string table, string whereClause)
        {
            this.table = table;

            if (!string.IsNullOrEmpty(whereClause) && !IsWhereIncludeEverything(whereClause))
                this.whereClause = whereClause;
        }

        public ValenceFilter(string table, string whereClause, TestEqualityType testEqualityType, int valence)
        {
            this.table = table;

            if (!string.IsNullOrEmpty(whereClause) && !IsWhereIncludeEverything(whereClause))
                this.whereClause = whereClause;

            equalityType = testEqualityType;
            this.valence = valence;
        }

        #endregion

        #region Private Members

        private string table;

        private string whereClause;

        private TestEqualityType equalityType;

        private int valence;

        private bool valid = true;

        #endregion

        #region Properties

        private static bool IsWhereIncludeEverything(string whereClause)
        {
            return whereClause.Trim() == "IN (0)";
        }

        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        public string WhereClause
        {
            get { return whereClause; }
            set { whereClause = value; }
        }

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        public int Valence
        {
            get { return valence; }
            set { valence = value; }
        }

        public TestEqualityType EqualityType
        {
            get { return equalityType; }
            set { equalityType = value; }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Copies table, clause, equality type and valence through the four-argument
            // constructor; Valid is not passed, so the copy starts with Valid true, and a clause
            // of "IN (0)" set through the property comes back null.
            return new ValenceFilter(table, whereClause, equalityType, valence);
        }

        #endregion
    }

    [Serializable]
    public class ValenceTestData : TestData
    {
        #region Static Members

        /// <summary>
        /// Only JunctionWithValentFilters has a display name here.
        /// </summary>
        private static readonly IDictionary<TestDataType, string> PresentationNames;

        static ValenceTestData()
        {
            PresentationNames = new Dictionary<TestDataType, string>();
            InitializePresentationName();
        }

        private static void InitializePresentationName()
        {
            PresentationNames[TestDataType.JunctionWithValentFilters] = "Junction With Valence Filter";
        }

        #endregion

        #region Members

        private ValenceFilter[] filters = new ValenceFilter[0];

        private TableTestData junctionData;

        #endregion

        #region Constructors

        public ValenceTestData()
        {
        }

        /// <summary>
        /// Passes null as the second table, so a valence test has TableOne only; junctionData and
        /// filters keep their defaults.
        /// </summary>
        public ValenceTestData(TableTestData junctionData, TestDataType testDataType)
            : base(junctionData, null, testDataType)
        {
        }

        /// <summary>
        /// Chains to the two-argument constructor, then also keeps the junction in junctionData,
        /// sets TestDataType again through the property and stores the filters by reference.
        /// </summary>
        public ValenceTestData(TableTestData junctionData, TestDataType testDataType, ValenceFilter[] filters)
            : this(junctionData, testDataType)
        {
            this.junctionData = junctionData;
            TestDataType = testDataType;
            this.filters = filters;
        }

        #endregion

        #region Properties

        public ValenceFilter[] Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        #endregion

        #region Overrides

        public override object Clone()
        {
            // Uses the two-argument constructor, so the clone's junctionData stays null and its
            // filters are empty until the cloned list below replaces them.
            var clone =
                new ValenceTestData((TableTestData)TableOne.Clone(), TestDataType);

            clone.Id = Id;

            // Each filter is cloned, so the copy shares no ValenceFilter objects with the source.
            var f = new List<ValenceFilter>();
            foreach (var cf in filters)
            {
                f.Add((ValenceFilter)cf.Clone());
            }

            clone.Filters = f.ToArray();

            return clone;
        }

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new ValenceReportParametersFactory(this);
        }

        public override TestRun CreateRun()
        {
            return new ValenceRun(this);
        }

        #endregion
    }
}
