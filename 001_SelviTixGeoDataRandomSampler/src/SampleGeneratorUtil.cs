/*
 * Builds random samples of object IDs from a feature class. A where-clause sample takes every row
 * of a cursor, while absolute and percentage samples draw distinct IDs at random from a given
 * array using one shared generator. A statistical sample looks up its size and rejection number in
 * an Access database of sampling tables: the inspection level and batch size give a sample code
 * letter, the inspection type picks the table, and the quality level picks its column. Every
 * lookup opens its own OLE DB connection, which closes when the returned reader is disposed.
 */
namespace SelviTix.GeoData.RandomSampler
{
    using ESRI.ArcGIS.Geodatabase;
    using Domain;
    using System.Collections.Generic;
    using System;
    using System.Data.OleDb;
    using System.Globalization;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Sample Generator that handles generating samples of various types, based on geodatabase cursors or selections.
    /// </summary>
    internal class SampleGeneratorUtil
    {
        private const string MilstSamplingDbName = "MILSTD105E-SamplingTables.mdb";
        /// <summary>
        /// {0} is replaced with the full path of the database file beside the assembly.
        /// </summary>
        private const string OleConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};User Id=admin;Password=;";

        /// <summary>One generator for every sample, so samples drawn one after another differ.</summary>
        private static readonly Random Rnd = new Random();

        /// <summary>
        /// Walks the cursor to its end, adding one entry per row; an empty cursor yields an empty
        /// array.
        /// </summary>
        public static SampleOid[] CreateWhereClauseSample(ICursor cursor)
        {
            var oids = new List<SampleOid>();
            for (var row = cursor.NextRow(); row != null; row = cursor.NextRow())
            {
                oids.Add(new SampleOid()
                {
                    Oid = row.OID,
                });
            }

            return oids.ToArray();
        }

        public static SampleOid[] CreateAbsoluteSample(SampleOid[] allOids, int totalRecords)
        {
            var oids = new List<SampleOid>();
            // Clamping to the array length keeps the request within the population; with an empty
            // array or a zero or negative count the loop does not run.
            totalRecords = Math.Min(totalRecords, allOids.Length);
            for (var j = 0; j < totalRecords; j++)
            {
                var ind = Rnd.Next(0, allOids.Length);
                if (!oids.Contains(allOids[ind]))
                {
                    oids.Add(allOids[ind]);
                }
                else
                {
                    // A repeated pick decrements j so the iteration is redone; the loop ends only
                    // after totalRecords entries not already found by Contains, so cost grows as
                    // the sample nears the population size.
                    j--;
                }
            }

            return oids.ToArray();
        }

        public static SampleOid[] CreatePercentageSample(SampleOid[] allOidsInFc, double percentage)
        {
            var oids = new List<SampleOid>();
            if (allOidsInFc.Length > 0)
            {
                // Convert.ToInt32 rounds to nearest with ties to even: 250 records at 10 percent
                // gives 25, 25 records gives 2.5 which becomes 2, and 3 records gives 0.3 which
                // becomes 0.
                int totalOidsRequired = Convert.ToInt32(allOidsInFc.Length * (percentage / 100));
                if (totalOidsRequired == 0)
                {
                    // A non-empty population yields at least one pick, so the 0 from a tiny
                    // percentage becomes 1.
                    totalOidsRequired = 1;
                }

                for (int i = 0; i < totalOidsRequired; i++)
                {
                    int ind = Rnd.Next(0, allOidsInFc.Length);
                    if (!oids.Contains(allOidsInFc[ind]))
                    {
                        oids.Add(allOidsInFc[ind]);
                    }
                    else
                    {
                        i--;
                    }
                }
            }

            return oids.ToArray();
        }

        public static SampleOid[] CreateStatisticalSample(SampleOid[] allOidsInFc, string inspectionLevel, string acceptableQualityLevel, string inspectionType, int batchSize, int counter, out double rejectionSize)
        {
            var oids = new List<SampleOid>();
            string code = ConvertInspectionLevelToTableColumnName(inspectionLevel);
            // Keeps the text before the percent sign, so "0.65%" becomes "0.65"; a value without
            // "%" makes IndexOf return -1 and Substring throw.
            string aql = acceptableQualityLevel.Substring(0, acceptableQualityLevel.IndexOf("%"));

            int sampleSize = CalculateStatisticalSampleSize(batchSize, code, aql, inspectionType, out rejectionSize);

            // The table's sample size is capped at the number of available IDs, and the same
            // retry-on-duplicate loop as the other samplers fills it.
            sampleSize = Math.Min(sampleSize, allOidsInFc.Length);
            for (var j = 0; j < Convert.ToInt32(sampleSize); j++)
            {
                var ind = Rnd.Next(0, allOidsInFc.Length);
                if (!oids.Contains(allOidsInFc[ind]))
                {
                    oids.Add(allOidsInFc[ind]);
                }
                else
                {
                    j--;
                }
            }

            return oids.ToArray();
        }

        private static string GetTableIiName(string inspectionType)
        {
            string tableName = "";
            // Matched after upper-casing and trimming, so " tightened" works; any other type
            // returns an empty table name.
            switch (inspectionType.ToUpper().Trim())
            {
                case "NORMAL":
                    tableName = "TABLE-II-A-NormalInspection";
                    break;
                case "TIGHTENED":
                    tableName = "TABLE-II-B-TightenedInspection";
                    break;
                case "REDUCED":
                    tableName = "TABLE-II-C-ReducedInspection";
                    break;
            }

            return tableName;
        }

        /// <summary>
        /// Determines the sample letter code based on user selection for inspection level.
        /// </summary>
        private static string GetSampleCodeLetter(int sampleSize, string inspectionLevel)
        {
            string columnNumber = string.Empty;
            using (var reader = QuerySamplingAccessDatabase("SELECT " + inspectionLevel.Trim() + " FROM [TABLE-I-SampleSizes] WHERE HIGH>" + sampleSize + "  AND LOW<" + sampleSize + ";"))
            {
                if (reader.Read())
                {
                    columnNumber = reader.GetValue(reader.GetOrdinal(inspectionLevel.Trim())).ToString();
                }
            }

            return columnNumber;
        }

        private static int CalculateStatisticalSampleSize(int batchSize, string inspectionLevel, string aql, string inspectionType, out double rejectionSize)
        {
            // The code letter and table name are both needed to find the sample size, and the AQL
            // column number is needed as well for the rejection value, which is read by the same
            // code letter from the same table.
            var sampleCodeLetter = GetSampleCodeLetter(batchSize, inspectionLevel);
            var tableIiName = GetTableIiName(inspectionType);
            var aqlColumnNumber = GetCorrespondingAqlColumnNumber(aql);
            var sampleSize = GetSampleSizeForStatisticalMethod(sampleCodeLetter, tableIiName);
            rejectionSize = GetRejectionSizeForStatisticalMethod(tableIiName, aqlColumnNumber, sampleCodeLetter);
            return sampleSize;
        }

        private static int GetSampleSizeForStatisticalMethod(string sampleCodeLetter, string tableIiName)
        {
            int sampleSize = 0;
            using (var reader = QuerySamplingAccessDatabase("SELECT [" + tableIiName + "].[Sample Size]" +
                                                        "FROM [" + tableIiName + "] " +
                                                        " WHERE ((([" + tableIiName + "].[Sample Code Letter])=?));",
                                                        sampleCodeLetter))
            {
                if (reader.Read())
                {
                    sampleSize = Convert.ToInt32(reader.GetValue(reader.GetOrdinal("Sample Size")));
                }
            }

            return sampleSize;
        }

        private static double GetRejectionSizeForStatisticalMethod(string tableIiName, string aqlColumnNumber, string sampleCodeLetter)
        {
            double rejectionSize = 0;
            using (var reader = QuerySamplingAccessDatabase("SELECT [" + aqlColumnNumber + "] FROM [" + tableIiName + "] WHERE [Sample Code Letter]=?;", sampleCodeLetter))
            {
                if (reader.Read())
                {
                    // The cell must hold a double for this cast to succeed; 0 is returned when no
                    // row matches the code letter.
                    rejectionSize = (double)(reader.GetValue(reader.GetOrdinal(aqlColumnNumber)));
                }
            }

            return rejectionSize;
        }

        private static string GetCorrespondingAqlColumnNumber(string aql)
        {
            string columnNumber = string.Empty;
            using (var reader = QuerySamplingAccessDatabase("SELECT [ColumnNumbers-AQL].ColumnNumber FROM [ColumnNumbers-AQL] WHERE ((([ColumnNumbers-AQL].AQL)=?));",
                                                        double.Parse(aql, NumberStyles.Float, CultureInfo.InvariantCulture)))
            {
                if (reader.Read())
                {
                    columnNumber = reader.GetValue(reader.GetOrdinal("ColumnNumber")).ToString();
                }
            }

            return columnNumber;
        }

        private static string ConvertInspectionLevelToTableColumnName(string inspectionLevel)
        {
            var inspectionLevelFieldName = string.Empty;
            switch (inspectionLevel)
            {
                case "I":
                    inspectionLevelFieldName = "GI_1";
                    break;
                case "II":
                    inspectionLevelFieldName = "GI_2";
                    break;
                case "III":
                    inspectionLevelFieldName = "GI_3";
                    break;
            }

            return inspectionLevelFieldName;
        }

        public static OleDbDataReader QuerySamplingAccessDatabase(string selectStatement)
        {
            return QuerySamplingAccessDatabase(selectStatement, new object[0]);
        }

        private static OleDbDataReader QuerySamplingAccessDatabase(string selectStatement, params object[] parameters)
        {
            OleDbDataReader myReader = null;
            var connection = GetConnectionToSamplingDatabase();
            connection.Open();

            switch (connection.State)
            {
                case System.Data.ConnectionState.Open:
                    OleDbCommand myCommand = connection.CreateCommand();
                    myCommand.CommandType = System.Data.CommandType.Text;

                    myCommand.CommandText = selectStatement;
                    foreach (var parameter in parameters)
                    {
                        // OLE DB binds text-command parameters by position and ignores their
                        // names, so values must be passed in the order their "?" marks appear.
                        myCommand.Parameters.AddWithValue("?", parameter);
                    }

                    // CloseConnection ties the connection's life to the reader: disposing the
                    // reader, as each caller's using block does, also closes the connection opened
                    // here.
                    myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    break;
                case System.Data.ConnectionState.Closed:
                    // A connection still closed after Open raises ApplicationException; any state
                    // other than Open or Closed falls through and returns a null reader.
                    throw new ApplicationException("Unable to Open Statistical Sampling Database");
                default:
                    break;
            }

            return myReader;
        }

        private static OleDbConnection GetConnectionToSamplingDatabase()
        {
            var connection = new OleDbConnection();
            Assembly asm = Assembly.GetExecutingAssembly();
            if (asm.Location != null)
            {
                // The folder is everything before the last backslash of the assembly's path, and
                // the database file name is combined onto it.
                int pos = asm.Location.LastIndexOf("\\");
                string assemblyFolder = asm.Location.Substring(0, pos);
                string sampleDatabaseLocation = Path.Combine(assemblyFolder, MilstSamplingDbName);
                connection.ConnectionString = string.Format(OleConnectionString, sampleDatabaseLocation);
            }

            return connection;
        }
    }
}
