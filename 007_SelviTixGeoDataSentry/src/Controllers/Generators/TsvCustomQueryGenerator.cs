using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using System.Collections.Generic;
using System.IO;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Tsv Generator Data
    /// </summary>
    public class TsvGeneratorData : GeneratorData
    {
        /// <summary>
        /// Absolute file path + file name of tab delimited text('*.tsv') file
        /// </summary>
        public string TsvFilePath { get; set; }
    }

    /// <summary>
    /// Tsv generator
    /// </summary>
    public class TsvCustomQueryGenerator : ISuiteGenerator
    {
        public TsvCustomQueryGenerator()
        {
        }

        /// <summary>
        /// Generate suite run data based on tab delimited text file
        /// </summary>
        /// <param name="gdb">Geodatabase</param>
        /// <param name="generatorData">Should contain Tsv generator data( path to generated tab separated text file on local file system)</param>
        /// <returns>Supplied Suite Run Data</returns>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            // Throws InvalidCastException unless the caller passes TsvGeneratorData.
            var tsvGenData = (TsvGeneratorData)generatorData;

            // Failing early gives a clearer error than the StreamReader's FileNotFoundException.
            if (!File.Exists(tsvGenData.TsvFilePath))
            {
                throw new LhException($"Unable to generate suite. Tsv {tsvGenData.TsvFilePath} File does not exist");
            }

            List<string> fileContents = [];

            using (StreamReader sr = new StreamReader(tsvGenData.TsvFilePath))
            {
                string line;

                // Every line becomes a check, including blank lines and any header row.
                while ((line = sr.ReadLine()) != null)
                {
                    fileContents.Add(line);
                }
            }

            var suiteRunData = new SuiteRunData("Custom Query TSV Generated Suite.", "");

            foreach (var r in fileContents)
            {
                // Columns are table name, where clause and reference column; missing columns
                // become empty strings and extra ones are ignored.
                var rowSplit = r.Split('\t');
                var row = new
                {
                    TableName = rowSplit.Length != 0 ? rowSplit[0].Trim() : string.Empty,
                    WhereClause = rowSplit.Length > 1 ? rowSplit[1].Replace('"', ' ').Trim() : string.Empty,
                    ReferenceColumn = rowSplit.Length > 2 ? rowSplit[2].Trim() : string.Empty
                };

                // Each row always gets exactly one reference column, even when it is empty.
                var testData = new TableTestData(row.TableName, [], row.WhereClause, [row.ReferenceColumn]);

                suiteRunData.Add(new WhereClauseData(testData, TestDataType.CustomQuery));
            }

            return suiteRunData;
        }
    }
}
