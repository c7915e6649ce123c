/*
 * Gathers, for one feature class and subtype, the classes and subtypes named with it in a
 * geometric network's connectivity rules, and turns them into subtype where clauses.
 * GetRulesByClassAndSubtype reads the rules. AddWhereClause merges each matching edge class and
 * subtype code into a dictionary keyed by the class short name. Each SubtypeWhere then renders its
 * codes as an IN or NOT IN clause. Junction subtypes from edge rules are merged the same way
 * through AddJunctionFeatureClassforEdgeRule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.GDBDefinition.Model;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
	public class ConnectivityGenerator
	{
		#region -Subclasses

		/// <summary>
		/// Holds one class's ID, name and subtype field, plus the distinct subtype codes gathered
		/// for it, stored as strings in the order first added.
		/// </summary>
		protected class SubtypeWhere
		{
			public enum WhereType
			{
				/// <summary>
				/// subtype field IN
				/// </summary>
				In,

				/// <summary>
				/// subtype field NOT IN
				/// </summary>
				NotIn
			}

			private readonly string edgeClassName;
			private readonly long edgeClassId;
			private readonly string subtypeField;
			private readonly List<string> subtypeValues = new();

			internal SubtypeWhere(string edgeClassName, string subtypeField, long edgeClassId)
			{
				this.edgeClassName = edgeClassName;
				this.edgeClassId = edgeClassId;
				this.subtypeField = subtypeField;
			}

			internal void AddSubtypeValue(int value)
			{
				var valStr = value.ToString();
				if (!subtypeValues.Contains(valStr))
					subtypeValues.Add(valStr);
			}

			internal string EdgeClassName => edgeClassName;

			internal long EdgeClassId => edgeClassId;

			internal string SubtypeField => subtypeField;

			/// <summary>
			/// Joins the codes with commas and no trailing comma. For example, field SUBTYPECD with
			/// codes 3 and 5 gives "SUBTYPECD IN (3,5)" or "SUBTYPECD NOT IN (3,5)". A class
			/// without a subtype field gives an empty string whatever the codes.
			/// </summary>
			public string CreateWhereClause(WhereType inclusive)
			{
				var whereClause = string.Empty;

				if (!string.IsNullOrEmpty(subtypeField))
				{
					var subtypeOperator = " IN";
					if (inclusive == WhereType.NotIn)
						subtypeOperator = " NOT" + subtypeOperator;

					var strWhereClauseBuilder = new StringBuilder(subtypeField).Append(subtypeOperator).Append(" (");

					var ctr = 0;
					foreach (var subCode in subtypeValues)
					{
						ctr++;
						strWhereClauseBuilder.Append(subCode);

						if (ctr != subtypeValues.Count)
							strWhereClauseBuilder.Append(",");
					}

					whereClause = strWhereClauseBuilder.Append(")").ToString();
				}

				return whereClause;
			}
		}

		#endregion -Subclasses

		/// <summary>
		/// Each junction subtype in the rule is looked up by class ID in the geodatabase, opened
		/// through the workspace cache and merged into the dictionary under its short name.
		/// </summary>
		protected static

			void AddJunctionFeatureClassforEdgeRule(
			ILhGeodatabase gdb, DEGeometricNetworkConnectivityRule edgeRule,
			Dictionary<string, JunctionSubtypeWhere>
				junctionWhereClauses)

		{
			foreach (var junctionSubtype in edgeRule.JunctionSubtypes)
			{
				var junctionTable = (LhFeatureClass) gdb.GetDataset(junctionSubtype.ClassID);
				var junctionFeatureClass = junctionTable.OpenFeatureClass(gdb.WorkspaceCache);
				AddJunctionFeatureClassesForRule(
					junctionWhereClauses, junctionFeatureClass, edgeRule,
					junctionSubtype);
			}
		}

		private static

			void AddJunctionFeatureClassesForRule(
			IDictionary<string, JunctionSubtypeWhere> junctionWhereClauses,
			FeatureClass junctionFeatureClass,
			DEGeometricNetworkConnectivityRule
				edgeRule,
			DEGeometricNetworkConnectivityRuleJunctionSubtype junctionSubtype)
		{
			var junctionDef = junctionFeatureClass.GetDefinition();
			var junctionFieldName =
				junctionFeatureClass.GetShortName();
			var junctionSubtypeField = junctionDef.GetSubtypeField();
			var junctionSubtypeValue = junctionSubtype.SubtypeCode;
			JunctionSubtypeWhere subtypeWhere;
			// The first code for a class creates its entry with that class's subtype field. Later
			// codes reuse the existing entry, and the assignment below stores new entries.
			if (!junctionWhereClauses.ContainsKey(junctionFieldName))
				subtypeWhere = new(junctionFieldName, junctionSubtypeField);
			else
				subtypeWhere = junctionWhereClauses[junctionFieldName];

			subtypeWhere.AddSubtypeValue(junctionSubtypeValue);

			junctionWhereClauses[junctionFieldName] = subtypeWhere;
		}

		protected static

			void AddWhereClause(FeatureClass featureClass, int subtypeCode,
								Dictionary<string, SubtypeWhere> edgeWhereClauses)
		{
			// Entries are keyed by short name, so the ID and subtype field are taken from the
			// first feature class seen under that name.
			var edgeClassName = featureClass.GetShortName();
			var featureClassId = featureClass.GetID();
			var edgeFeatureClassDef = featureClass.GetDefinition();
			var edgeSubtypeField = edgeFeatureClassDef.GetSubtypeField();
			SubtypeWhere subtypeWhere;
			if (!edgeWhereClauses.ContainsKey(edgeClassName))
				subtypeWhere = new(edgeClassName, edgeSubtypeField, featureClassId);
			else
				subtypeWhere = edgeWhereClauses[edgeClassName];

			subtypeWhere.AddSubtypeValue(subtypeCode);

			edgeWhereClauses[edgeClassName] = subtypeWhere;
		}

		/// <summary>
		/// Drops any qualifier up to the last dot, so "gdb.owner.Main" becomes "Main". A name
		/// without a dot is returned as is.
		/// </summary>
		protected static string GetShortName(string fullname)
		{
			var shortname = fullname;
			var pos = fullname.LastIndexOf('.');
			if (pos > -1) shortname = fullname.Substring(pos + 1);
			return shortname;
		}

		protected static
			Dictionary<string, SubtypeWhere>
			GetRulesByClassAndSubtype(ILhGeodatabase gdb, FeatureClass featureClass,
									  DEGeometricNetwork geometricNetwork, int subtypeCode)

		{
			var fcId = featureClass.GetID();

			// First pass covers rules naming this class as junction or edge class with a matching
			// subtype. A point class records the rule's edge class with the edge subtype code, a
			// polyline class records it with the rule's own subtype code, and other shape types
			// add nothing.
			var connectivityRules = geometricNetwork.ConnectivityRules.Where(
				w => (w.JunctionClassID == fcId || w.EdgeClassID == fcId) && w.SubtypeCode == subtypeCode);
			var edgeWhereClauses = new Dictionary<string, SubtypeWhere>();
			var featureDataset = featureClass.GetFeatureDataset();
			var featureClassDefinition = featureClass.GetDefinition();
			foreach (var rule in connectivityRules)
			{
				if (featureClassDefinition.GetShapeType() == GeometryType.Point)
					AddWhereClause(
						gdb.FeatureClasses.FirstOrDefault(w => w.Value.DSID == rule.EdgeClassID).Value
							.OpenFeatureClass(
								gdb.WorkspaceCache),
						rule.EdgeSubtypeCode, edgeWhereClauses);
				else if (featureClassDefinition.GetShapeType() == GeometryType.Polyline)
					AddWhereClause(
						gdb.FeatureClasses.FirstOrDefault(w => w.Value.DSID == rule.EdgeClassID).Value
							.OpenFeatureClass(
								gdb.WorkspaceCache), rule.SubtypeCode, edgeWhereClauses);
			}

			// Second pass covers edge-to-edge rules where this class with this subtype sits at the
			// From or To end. Its results join those of the first pass in one dictionary.
			connectivityRules = geometricNetwork.ConnectivityRules.Where(
				w => w.FromClassID == fcId && w.FromEdgeSubtypeCode == subtypeCode ||
					 w.ToClassID == fcId && w.ToEdgeSubtypeCode == subtypeCode);
			foreach (var edgeRule in connectivityRules)
			{
				// When this class and subtype sit at the From end, this test picks the To side.
				if (featureClass.GetID() != edgeRule.FromClassID || edgeRule.FromEdgeSubtypeCode != subtypeCode)
					AddWhereClause(
						gdb.FeatureClasses.FirstOrDefault(w => w.Value.DSID == edgeRule.FromClassID).Value
							.OpenFeatureClass(
								gdb.WorkspaceCache), edgeRule.FromEdgeSubtypeCode, edgeWhereClauses);
				else
					AddWhereClause(
						gdb.FeatureClasses.FirstOrDefault(w => w.Value.DSID == edgeRule.ToClassID).Value
							.OpenFeatureClass(
								gdb.WorkspaceCache), edgeRule.ToEdgeSubtypeCode, edgeWhereClauses);
			}

			return edgeWhereClauses;
		}
	}
}
