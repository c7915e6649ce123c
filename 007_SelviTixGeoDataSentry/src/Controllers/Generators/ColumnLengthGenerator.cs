/*
 * Builds a column-length test suite from a geodatabase. Every table, then every feature class, is
 * scanned, and each of its columns that equals one of the configured columns yields one test on
 * that table and column. Table tests come before feature class tests in the suite. All tests share
 * the length, locator columns and null setting from ColumnLengthGeneratorData.
 */
using System.Collections.Generic;
using System.Linq;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
	public class ColumnLengthGenerator : ISuiteGenerator
	{
		#region -Runner

		/// <summary>
		/// Runs the suite generator
		/// </summary>
		/// <param name="gdb">the geodatabase from the geodatabase provider</param>
		/// <param name="generatorData">the generator specific data</param>
		/// <returns>a suite run data object</returns>
		public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
		{
			// The cast throws InvalidCastException when the caller passes generator data of
			// another type.
			var singleValueGeneratorData = (ColumnLengthGeneratorData) generatorData;
			var tableTests = CreateTestsFromTables(gdb, singleValueGeneratorData);
			var fcTests = CreateTestsFromFeatureClasses(gdb, singleValueGeneratorData);
			var tests = tableTests.Concat(fcTests);
			var suite = new SuiteRunData(ControllersSettings.Default.GeneratedColumnLengthDescription,
										 ControllersSettings.Default.GeneratedColumnLengthDescription);
			foreach (var test in tests)
				suite.Add(test);

			return suite;
		}

		private static

			IEnumerable<WhereClauseData> CreateTestsFromFeatureClasses(
			ILhGeodatabase gdb, ColumnLengthGeneratorData singleValueGeneratorData)

		{
			var dataTests = new List<WhereClauseData>();
			foreach (var featureClass in gdb.FeatureClasses)
			{
				var fc = featureClass.Value;
				var fcColumns = fc.Columns;
				foreach (var fcColumn in fcColumns)
				{
					// A configured column listed twice matches twice and gives two identical
					// tests. For example, a table with columns A and B and configured columns A, A
					// yields two tests on A.
					foreach (var column in singleValueGeneratorData.Columns)
					{
						if (fcColumn.Equals(column))
						{
							var test = CreateTestData(fc.Name, singleValueGeneratorData, column);
							dataTests.Add(test);
						}
					}
				}
			}

			return dataTests.ToArray();
		}

		private static

			IEnumerable<WhereClauseData> CreateTestsFromTables(
			ILhGeodatabase gdb, ColumnLengthGeneratorData singleValueGeneratorData)

		{
			var dataTests = new List<WhereClauseData>();
			foreach (var table in gdb.Tables)
			{
				var tbl = table.Value;
				var tblColumns = tbl.Columns;
				foreach (var tblColumn in tblColumns)
				{
					foreach (var column in singleValueGeneratorData.Columns)
					{
						if (tblColumn.Equals(column))
						{
							var test = CreateTestData(tbl.Name, singleValueGeneratorData, column);
							dataTests.Add(test);
						}
					}
				}
			}

			return dataTests.ToArray();
		}

		/// <summary>
		/// Each test checks a single column, since the column array holds only that column's name.
		/// The locator columns are reduced to their names.
		/// </summary>
		private static WhereClauseData CreateTestData(
			string tableName, ColumnLengthGeneratorData singleValueGeneratorData,
			LhColumn column)
		{
			return new(
				new TableTestData(
					tableName, new[] {column.Name},
					singleValueGeneratorData.ColumnLength,
					singleValueGeneratorData.LocatorColumns.Select(item => item.Name).ToArray()),
				TestDataType.ColumnLength, singleValueGeneratorData.AllowNulls);
		}

		#endregion -Runner
	}
}
