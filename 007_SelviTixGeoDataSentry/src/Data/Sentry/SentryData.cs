/*
 * Provides the settings for where-clause tests, alongside UnicodeCharacter, whose collection type
 * ValidListData uses for its list of values. UnicodeCharacter fills three static collections once,
 * when the type is first used: lowercase letters, uppercase letters and printable punctuation.
 * Each entry holds its decimal code as text, its symbol and a display name. ValidListData adds a
 * list type and a value collection to WhereClauseData and picks its run from the list type.
 * WhereClauseData is the base for it and for the other settings types named in its XmlInclude
 * attributes. WhereFilter pairs a table with an optional where clause and drops one that trims to
 * "IN (0)".
 */
using System;
using SelviTix.GeoData.Sentry.Reports;
using SelviTix.GeoData.Sentry.Runs.WhereClause;
using SelviTix.GeoData.Sentry.Runs;
using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.Data.Sentry
{
    /// <summary>
    /// One character entry made of a code, a symbol and a display name, plus three static lists of
    /// such entries.
    /// </summary>
    public class UnicodeCharacter
    {
        #region Private Members

        /// <summary>
        /// Decimal code kept as text, for example "97" for "a" in the tables below.
        /// </summary>
        private string ansiCode;

        private string name;

        private string symbol;

        /// <summary>
        /// The properties below return these fields directly; readonly only stops the fields being
        /// reassigned after the static constructor.
        /// </summary>
        private static readonly UnicodeCharacterCollection nonStandardCharacters;

        private static readonly UnicodeCharacterCollection upperCaseLetters;

        private static readonly UnicodeCharacterCollection lowerCaseLetters;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once before first use; each collection is created before its Initialize method
        /// runs, since those methods call Add on the field and would otherwise meet null.
        /// </summary>
        static UnicodeCharacter()
        {
            nonStandardCharacters = new UnicodeCharacterCollection();
            InitializeNonStandard();

            upperCaseLetters = new UnicodeCharacterCollection();
            InitializeUpperCaseLetters();

            lowerCaseLetters = new UnicodeCharacterCollection();
            InitializeLowerCaseLetters();
        }

        /// <summary>
        /// Arguments come in the order code, symbol, name, which the tables below follow; the field
        /// assignment order here does not matter.
        /// </summary>
        public UnicodeCharacter(string ansiCode, string symbol, string name)
        {
            this.symbol = symbol;
            this.ansiCode = ansiCode;
            this.name = name;
        }

        /// <summary>
        /// Leaves all three strings null until set through the properties.
        /// </summary>
        public UnicodeCharacter()
        {
        }

        #endregion

        #region Properties

        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public string AnsiCode
        {
            get { return ansiCode; }
            set { ansiCode = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public static UnicodeCharacterCollection NonStandardSymbols
        {
            get { return nonStandardCharacters; }
        }

        public static UnicodeCharacterCollection UpperCaseLetters
        {
            get { return upperCaseLetters; }
        }

        public static UnicodeCharacterCollection LowerCaseLetters
        {
            get { return lowerCaseLetters; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a to z in order, codes 97 to 122.
        /// </summary>
        private static void InitializeLowerCaseLetters()
        {
            lowerCaseLetters.Add(new UnicodeCharacter("97", "a", "Lowercase a"));
            lowerCaseLetters.Add(new UnicodeCharacter("98", "b", "Lowercase b"));
            lowerCaseLetters.Add(new UnicodeCharacter("99", "c", "Lowercase c"));
            lowerCaseLetters.Add(new UnicodeCharacter("100", "d", "Lowercase d"));
            lowerCaseLetters.Add(new UnicodeCharacter("101", "e", "Lowercase e"));
            lowerCaseLetters.Add(new UnicodeCharacter("102", "f", "Lowercase f"));
            lowerCaseLetters.Add(new UnicodeCharacter("103", "g", "Lowercase g"));
            lowerCaseLetters.Add(new UnicodeCharacter("104", "h", "Lowercase h"));
            lowerCaseLetters.Add(new UnicodeCharacter("105", "i", "Lowercase i"));
            lowerCaseLetters.Add(new UnicodeCharacter("106", "j", "Lowercase j"));
            lowerCaseLetters.Add(new UnicodeCharacter("107", "k", "Lowercase k"));
            lowerCaseLetters.Add(new UnicodeCharacter("108", "l", "Lowercase L"));
            lowerCaseLetters.Add(new UnicodeCharacter("109", "m", "Lowercase m"));
            lowerCaseLetters.Add(new UnicodeCharacter("110", "n", "Lowercase n"));
            lowerCaseLetters.Add(new UnicodeCharacter("111", "o", "Lowercase o"));
            lowerCaseLetters.Add(new UnicodeCharacter("112", "p", "Lowercase p"));
            lowerCaseLetters.Add(new UnicodeCharacter("113", "q", "Lowercase q"));
            lowerCaseLetters.Add(new UnicodeCharacter("114", "r", "Lowercase r"));
            lowerCaseLetters.Add(new UnicodeCharacter("115", "s", "Lowercase s"));
            lowerCaseLetters.Add(new UnicodeCharacter("116", "t", "Lowercase t"));
            lowerCaseLetters.Add(new UnicodeCharacter("117", "u", "Lowercase u"));
            lowerCaseLetters.Add(new UnicodeCharacter("118", "v", "Lowercase v"));
            lowerCaseLetters.Add(new UnicodeCharacter("119", "w", "Lowercase w"));
            lowerCaseLetters.Add(new UnicodeCharacter("120", "x", "Lowercase x"));
            lowerCaseLetters.Add(new UnicodeCharacter("121", "y", "Lowercase y"));
            lowerCaseLetters.Add(new UnicodeCharacter("122", "z", "Lowercase z"));
        }

        /// <summary>
        /// Adds A to Z in order, codes 65 to 90.
        /// </summary>
        private static void InitializeUpperCaseLetters()
        {
            upperCaseLetters.Add(new UnicodeCharacter("65", "A", "Capital A"));
            upperCaseLetters.Add(new UnicodeCharacter("66", "B", "Capital B"));
            upperCaseLetters.Add(new UnicodeCharacter("67", "C", "Capital C"));
            upperCaseLetters.Add(new UnicodeCharacter("68", "D", "Capital D"));
            upperCaseLetters.Add(new UnicodeCharacter("69", "E", "Capital E"));
            upperCaseLetters.Add(new UnicodeCharacter("70", "F", "Capital F"));
            upperCaseLetters.Add(new UnicodeCharacter("71", "G", "Capital G"));
            upperCaseLetters.Add(new UnicodeCharacter("72", "H", "Capital H"));
            upperCaseLetters.Add(new UnicodeCharacter("73", "I", "Capital I"));
            upperCaseLetters.Add(new UnicodeCharacter("74", "J", "Capital J"));
            upperCaseLetters.Add(new UnicodeCharacter("75", "K", "Capital K"));
            upperCaseLetters.Add(new UnicodeCharacter("76", "L", "Capital L"));
            upperCaseLetters.Add(new UnicodeCharacter("77", "M", "Capital M"));
            upperCaseLetters.Add(new UnicodeCharacter("78", "N", "Capital N"));
            upperCaseLetters.Add(new UnicodeCharacter("79", "O", "Capital O"));
            upperCaseLetters.Add(new UnicodeCharacter("80", "P", "Capital P"));
            upperCaseLetters.Add(new UnicodeCharacter("81", "Q", "Capital Q"));
            upperCaseLetters.Add(new UnicodeCharacter("82", "R", "Capital R"));
            upperCaseLetters.Add(new UnicodeCharacter("83", "S", "Capital S"));
            upperCaseLetters.Add(new UnicodeCharacter("84", "T", "Capital T"));
            upperCaseLetters.Add(new UnicodeCharacter("85", "U", "Capital U"));
            upperCaseLetters.Add(new UnicodeCharacter("86", "V", "Capital V"));
            upperCaseLetters.Add(new UnicodeCharacter("87", "W", "Capital W"));
            upperCaseLetters.Add(new UnicodeCharacter("88", "X", "Capital X"));
            upperCaseLetters.Add(new UnicodeCharacter("89", "Y", "Capital Y"));
            upperCaseLetters.Add(new UnicodeCharacter("90", "Z", "Capital Z"));
        }

        /// <summary>
        /// Adds the printable characters from code 33 to 126 that are neither letters nor digits,
        /// in code order, in four runs: 33-47, 58-64, 91-96 and 123-126; codes 48-57 and the letter
        /// ranges are skipped.
        /// </summary>
        private static void InitializeNonStandard()
        {
            nonStandardCharacters.Add(new UnicodeCharacter("33", "!", "Exclamation"));
            nonStandardCharacters.Add(new UnicodeCharacter("34", "\"", @"Double Quote"));
            nonStandardCharacters.Add(new UnicodeCharacter("35", "#", "Pound Sign"));
            nonStandardCharacters.Add(new UnicodeCharacter("36", "$", "Dollar Sign"));
            nonStandardCharacters.Add(new UnicodeCharacter("37", "%", "Percent Sign"));
            nonStandardCharacters.Add(new UnicodeCharacter("38", "&", "Ampersand"));
            // This entry's Symbol is two apostrophes, the only symbol here longer than one
            // character.
            nonStandardCharacters.Add(new UnicodeCharacter("39", @"''", "Single Quote"));
            nonStandardCharacters.Add(new UnicodeCharacter("40", "(", "Open Parenthesis"));
            nonStandardCharacters.Add(new UnicodeCharacter("41", ")", "Closed Parenthesis"));
            nonStandardCharacters.Add(new UnicodeCharacter("42", "*", "Asterisk"));
            nonStandardCharacters.Add(new UnicodeCharacter("43", "+", "Addition"));
            nonStandardCharacters.Add(new UnicodeCharacter("44", ",", "Comma"));
            nonStandardCharacters.Add(new UnicodeCharacter("45", "-", "Dash"));
            nonStandardCharacters.Add(new UnicodeCharacter("46", ".", "Period"));
            nonStandardCharacters.Add(new UnicodeCharacter("47", @"/", "Forward Slash"));
            nonStandardCharacters.Add(new UnicodeCharacter("58", ":", "Colon"));
            nonStandardCharacters.Add(new UnicodeCharacter("59", ";", "Semi Colon"));
            nonStandardCharacters.Add(new UnicodeCharacter("60", "<", "Less Than"));
            nonStandardCharacters.Add(new UnicodeCharacter("61", "=", "Equal"));
            nonStandardCharacters.Add(new UnicodeCharacter("62", ">", "Greater Than"));
            nonStandardCharacters.Add(new UnicodeCharacter("63", "?", "Question Mark"));
            nonStandardCharacters.Add(new UnicodeCharacter("64", "@", "At Sign"));
            nonStandardCharacters.Add(new UnicodeCharacter("91", "[", "Open Bracket"));
            nonStandardCharacters.Add(new UnicodeCharacter("92", @"\", @"Backward Slash"));
            nonStandardCharacters.Add(new UnicodeCharacter("93", "]", "Closed Bracket"));
            nonStandardCharacters.Add(new UnicodeCharacter("94", "^", "Caret"));
            nonStandardCharacters.Add(new UnicodeCharacter("95", "_", "Underscore"));
            nonStandardCharacters.Add(new UnicodeCharacter("96", "`", "Back Quote"));
            nonStandardCharacters.Add(new UnicodeCharacter("123", "{", "Open Curly Bracket"));
            nonStandardCharacters.Add(new UnicodeCharacter("124", "|", "Pipe"));
            nonStandardCharacters.Add(new UnicodeCharacter("125", "}", "Closed Curly Bracket"));
            nonStandardCharacters.Add(new UnicodeCharacter("126", "~", "Tilde"));
        }

        #endregion
    }


    /// <summary>
    /// Where-clause settings that also carry a list type and a collection of character entries.
    /// </summary>
    [Serializable]
    public class ValidListData : WhereClauseData
    {
        #region Private Members

        private ValidListDataType listDataType;

        private UnicodeCharacterCollection listOfValues;

        #endregion

        #region Constructors

        public ValidListData()
        {
        }

        /// <summary>
        /// allowNulls goes to the base, where it becomes AllowNull; the list type and collection
        /// are stored as given.
        /// </summary>
        public ValidListData(TableTestData table, TestDataType testDataType, ValidListDataType listDataType, UnicodeCharacterCollection listOfValues, bool allowNulls)
            : base(table, testDataType, allowNulls)
        {
            this.listDataType = listDataType;
            this.listOfValues = listOfValues;
        }

        #endregion

        #region Properties

        public UnicodeCharacterCollection ListOfValues
        {
            get { return listOfValues; }
            set { listOfValues = value; }
        }

        public ValidListDataType ListDataType
        {
            get { return listDataType; }
            set { listDataType = value; }
        }

        #endregion

        #region Overrides

        public override TestRun CreateRun()
        {
            // NonStandardValues goes to the general WhereClauseRun; any other list type goes to
            // ValidListRun.
            if (ListDataType == ValidListDataType.NonStandardValues)
                return new WhereClauseRun(this);
            else
                return new ValidListRun(this);
        }

        /// <summary>
        /// The copy clones TableOne and passes the list type, the collection and AllowNull again,
        /// with Id set through the initializer; IsEqual is not passed, so it is false in the copy.
        /// </summary>
        public override object Clone()
        {
            base.Clone();
            return new ValidListData((TableTestData)this.TableOne.Clone(), TestDataType, listDataType, listOfValues, AllowNull) { Id = this.Id };
        }

        #endregion
    }

    /// <summary>
    /// XmlInclude names each derived settings type so XmlSerializer can write and read them where
    /// the declared type is WhereClauseData.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(NullData)),
    XmlInclude(typeof(SubtypeNullData)),
    XmlInclude(typeof(CodedDomainData)),
    XmlInclude(typeof(SubtypeData)),
    XmlInclude(typeof(RangeDomainData)),
    XmlInclude(typeof(ValidListData)),
    XmlInclude(typeof(RelationshipData)),
    XmlInclude(typeof(SubtypeDependencyData))]
    public class WhereClauseData : TestData
    {
        #region Private Attributes

        /// <summary>
        /// Set only by the three-argument table constructor or the AllowNull setter; every other
        /// constructor leaves it false.
        /// </summary>
        private bool allowNull;

        #endregion

        #region Constructors

        public WhereClauseData()
        {
        }

        /// <summary>
        /// Type only, with no table; used by derived settings that supply their tables some other
        /// way.
        /// </summary>
        public WhereClauseData(TestDataType testDataType)
            : base(testDataType)
        {
        }

        public WhereClauseData(TableTestData tableTestData, TestDataType testDataType, bool allowNull)
            : base(tableTestData, testDataType)
        {
            this.allowNull = allowNull;
        }

        public WhereClauseData(TableTestData tableTestData, TestDataType testDataType)
            : base(tableTestData, testDataType)
        {
        }

        public WhereClauseData(TableTestData tableOne, TableTestData tableTwo, TestDataType testDataType)
            : base(tableOne, tableTwo, testDataType)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// No constructor here sets it, so it starts false.
        /// </summary>
        public bool IsEqual { get; set; }

        public bool AllowNull
        {
            get { return allowNull; }
            set { allowNull = value; }
        }

        #endregion

        #region Overrides

        public override ReportParametersFactory CreateReportParametersFactory()
        {
            return new WhereReportParametersFactory(this);
        }

        /// <summary>
        /// Default run for where-clause settings; ValidListData overrides it to choose by list
        /// type.
        /// </summary>
        public override TestRun CreateRun()
        {
            return new WhereClauseRun(this);
        }

        #endregion
    }

    /// <summary>
    /// A table name with an optional where clause and a Valid flag, built by the same rule as
    /// ConnectivityFilter: an empty clause, or one that trims to "IN (0)", is stored as null.
    /// </summary>
    public class WhereFilter : ICloneable
    {
        #region Constructors

        public WhereFilter()
        {
        }

        public WhereFilter(string table, string whereClause)
        {
            this.table = table;

            // For example "IN (0) " is dropped, while "in (0)" is kept because the ordinal
            // comparison is case sensitive.
            if (!string.IsNullOrEmpty(whereClause) && !IsWhereIncludeEverything(whereClause))
                this.whereClause = whereClause;
        }

        #endregion

        #region Private Members

        private string table;

        private string whereClause;

        /// <summary>
        /// Starts true and is not carried over by Clone.
        /// </summary>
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

        /// <summary>
        /// The setter stores any text as given, so only filters built by the constructor drop "IN
        /// (0)".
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

        public object Clone()
        {
            // Rebuilds through the constructor, so a clause of "IN (0)" set through the property
            // becomes null in the copy and Valid resets to true.
            return new WhereFilter(table, whereClause);
        }
        #endregion
    }
}
