/*
 * Builds a cutback test suite with one test per feature class whose network type is Utility, each
 * given the minimum angle from CutbackGeneratorData. Classes of other network types get no test.
 */
using System.Collections.Generic;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
	public class CutbackGeneratorData : GeneratorData
	{
		public double MinimumAngle { get; set; }
	}

	public class CutbackGenerator : ISuiteGenerator
	{
		public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
		{
			var dataTests = new List<CutbackTestData>();
			// The cast throws InvalidCastException for generator data of another type. The minimum
			// angle is passed on as the minLength argument.
			AddCutbackFromFeatureClasses(
				gdb, dataTests, ((CutbackGeneratorData) generatorData).MinimumAngle);

			var suite = new SuiteRunData(
				ControllersSettings.Default.GeneratedCutbackTitle,
				ControllersSettings.Default.GeneratedCutbackDescription);
			foreach (var dataTest in dataTests)
				suite.Add(dataTest);

			return suite;
		}

		private void AddCutbackFromFeatureClasses(
			ILhGeodatabase gdb, List<CutbackTestData> dataTests, double minLength)
		{
			foreach (var featureClassDef in gdb.FeatureClasses)
			{
				var name = featureClassDef.Value.Name;
				// Only line (edge) classes get a cutback test; all other classes are skipped.
				if (featureClassDef.Value.NetworkType == LhNetworkType.Utility)
					AddCutbackFromFeatureClass(name, dataTests, minLength);
			}
		}

		private void AddCutbackFromFeatureClass(
			string featureClassName, List<CutbackTestData> dataTests, double minAngle)
		{
			// The table data is given only the class name, while columns and locators are left
			// unset.
			var dataTest =
				new CutbackTestData(new TableTestData {Name = featureClassName})
				{
					MinimumAngle = minAngle,
				};

			dataTests.Add(dataTest);
		}
	}
}
