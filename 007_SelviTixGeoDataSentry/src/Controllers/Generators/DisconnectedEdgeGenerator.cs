/*
 * Builds a disconnected-edge suite from either geometric-network or utility-network generator
 * data, and throws for any other kind. Each branch gathers one ConnectivityFilter per qualifying
 * line class, named by short name. All of them are wrapped in a single DisconnectedEdgeTestData
 * whose table data has no name or columns. When no class qualifies, the suite is returned with no
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Core.Data.UtilityNetwork;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.GDBDefinition;
using SelviTix.GeoData.Sentry.UtilityNetwork;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
	public class DisconnectedEdgeGeneratorData : GeneratorData
	{
		public double MinimumAngle { get; set; }
	}

	public class DisconnectedEdgeGenerator : ISuiteGenerator
	{
		protected static string GetShortName(string fullname)
		{
			var shortname = fullname;
			var pos = fullname.LastIndexOf('.');
			if (pos > -1) shortname = fullname.Substring(pos + 1);
			return shortname;
		}

		public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
		{
			// In the geometric-network branch, the network info is read from the session's
			// geodatabase workspace rather than from gdb, while datasets are still looked up in
			// gdb. Only classes whose network type is Utility get a filter, each with "ENABLED =
			// 1".
			if (generatorData is GNConnectivityGeneratorData)
			{
				var geomNetGeneratorData = (GNConnectivityGeneratorData) generatorData;
				var docName =
					geomNetGeneratorData.GeometricNetwork;

				var suite = new SuiteRunData(
					string.Format("Disconnected Edge Suite - {0}", docName),
					string.Format("Auto Generated suite built from Network {0}.", docName));
				var geometricNetwork =
					new GDBDefinitionManager(SessionManager.Instance.GeodatabaseManager.Db.Workspace)
						.GetGeometricNetworkInfo(
							geomNetGeneratorData.GeometricNetwork);

				var testFeatures = new List<ConnectivityFilter>();

				foreach (var fcName in geometricNetwork.FeatureClassNames)
				{
					var dataset =
						gdb.GetDataset(fcName);
					if (((LhFeatureClass) dataset)
						.NetworkType == LhNetworkType.Utility)
					{
						var tbl = new
							ConnectivityFilter(
								GetShortName(
									fcName),
								"ENABLED = 1");
						testFeatures.Add(tbl);
					}
				}

				if (testFeatures.Count > 0)
				{
					// Table data has a null name and no columns, and the classes to check are
					// carried by the filters.
					var testTableData =
						new TableTestData(
							null,
							new string[0]);
					var disconnectedEdgeData =
						new DisconnectedEdgeTestData(
							testTableData,
							testFeatures.ToArray())
						{
							UseTolerance =
							geomNetGeneratorData
								.UseTolerance,
						};

					suite.Add(disconnectedEdgeData);
				}

				return suite;
			}

			if (generatorData is ConnectivityGeneratorData)
			{
				var suiteData = new  ConnectivityTestDataCollection();
				var utilityNetworkData =
					(ConnectivityGeneratorData)
					generatorData;
				// The suite name adds the domain network, so network Electric with domain
				// Distribution gives "Electric (Distribution)".
				var unName =
					utilityNetworkData.UtilityNetwork.GetName() +
					$" ({utilityNetworkData.DomainNetworkName})";
				var suite =
					new SuiteRunData(
						string.Format(
							"Disconnected Edge Suite - {0}", unName),
						string.Format(
							"Auto Generated suite built from Network {0}.",
							unName));
				var un =
					UtilityNetworkReader.ReadUtilityNetwork(
						new GDBDefinitionManager(gdb.Workspace),
						gdb.Workspace,
						utilityNetworkData.UtilityNetwork);
				// The domain network is matched by upper-casing both names, so "distribution"
				// matches "Distribution".
				var currentNetwork =
					un.DomainNetworks.FirstOrDefault(
						w =>
							w.Name.ToUpper() ==
							utilityNetworkData.DomainNetworkName
							.ToUpper());
				// A domain network name with no match gives the suite with no test.
				if (currentNetwork == null) return suite;

				var testFeatures = new List<ConnectivityFilter>();

				// Only datasets of the domain network with usage type Line are checked.
				var editable =
					currentNetwork.Datasets.Where(
						w =>
							w.UsageType ==
							SourceUsageType.Line);
				foreach (var dataset in editable)
				{
					var fc = (LhFeatureClass) gdb.GetDataset(dataset.Name);
					string filter = null;
					// The column check ignores case, and a class without a lifecyclestatus column
					// gets a null filter.
					if (fc.Columns.Any(w => w.Name.ToLower() == "lifecyclestatus"))
					{
						filter = "lifecyclestatus = 8";
					}

					var cf = new
						ConnectivityFilter(
							GetShortName(dataset.Name),
							filter);
					testFeatures.Add(cf);
				}

				if (testFeatures.Count > 0)
				{
					var testTableData =
						new TableTestData(
							null,
							new string[0]);
					var disconnectedEdgeData =
						new DisconnectedEdgeTestData(
							testTableData,
							testFeatures.ToArray())
						{
							UseTolerance =
							utilityNetworkData
								.UseTolerance,
						};

					suite.Add(disconnectedEdgeData);
				}

				return suite;
			}

			// Reached only when the data is neither geometric-network nor utility-network
			// generator data, whatever the geodatabase holds.
			throw new Exception(
				"No Utility Networks or Geometric Networks found");
		}
	}
}
