/*
 * Static helpers over ArcGIS Pro geodatabase objects. They list the definitions of several dataset
 * kinds, split qualified table names into owner and bare name through the geodatabase's SQL
 * syntax, and read a workspace path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Sentry.SpatialIndex;

namespace SelviTix.GeoData.Common.Util
{
    public class Utils
    {
		public static IEnumerable<Definition> GetDefinitions(Geodatabase geodatabase)
		{
			// Merges the definitions of feature datasets, tables, feature classes, relationship
			// classes, attributed relationship classes and utility networks; Union also drops
			// items that are equal under default equality.
			var result = geodatabase.GetDefinitions<FeatureDatasetDefinition>().Union(geodatabase.GetDefinitions<TableDefinition>().Cast<Definition>()).Union(geodatabase.GetDefinitions<FeatureClassDefinition>()).Union(geodatabase.GetDefinitions<RelationshipClassDefinition>()).Union(geodatabase.GetDefinitions<AttributedRelationshipClassDefinition>()).Union(geodatabase.GetDefinitions<ArcGIS.Core.Data.UtilityNetwork.UtilityNetworkDefinition>());
			return result;
        }

        public static string UnqualifyName(ArcGIS.Core.Data.Dataset dataset)
        {
            string ownerName;
            // Calls the out-parameter overload and discards the owner.
            return UnqualifyName(dataset, out ownerName);
        }

        public static string UnqualifyName(ArcGIS.Core.Data.Geodatabase ws, string name)
        {
            // ParseTableName splits a name into database, owner and table parts, e.g.
            // gisdb.owner.Parcels gives Parcels as the unqualified name.
            string ownerName;
            string unqualifiedName;
            string dbName;
			(dbName, ownerName, unqualifiedName) = ws.GetSQLSyntax().ParseTableName(name);
            return unqualifiedName;
        }

		public static string UnqualifyName(ArcGIS.Core.Data.Geodatabase ws, string name, out string ownerName)
        {
            string unqualifiedName;
            string dbName;
			(dbName, ownerName, unqualifiedName) = ws.GetSQLSyntax().ParseTableName(name);
            return unqualifiedName;
        }

        public static string GetWorkspaceName(ArcGIS.Core.Data.Geodatabase ws)
        {
            // AbsolutePath is the escaped path part of the URI, so a space appears as %20.
            return ws.GetPath().AbsolutePath;
        }

        static string RemoveInvalidChars(string input)
        {
            List<char> invalidChars = new List<char>(
                new[] { '[', ']', '*', '/', '\\', '?' });
            foreach (var invalidCharacter in invalidChars)
            {
                input = input.Replace(invalidCharacter, '_');
            }

            return input;
        }

        public static string UnqualifyName(ArcGIS.Core.Data.Dataset dataset, out string owner)
        {
            // The dataset's datastore must be a Geodatabase: otherwise the as-cast gives null and
            // the call throws NullReferenceException. The name is parsed with that geodatabase's
            // SQL syntax, so its quoting and separator rules apply.
            string ownerName;
            string unqualifiedName;
            string dbName;
            (dbName, ownerName, unqualifiedName) = (dataset.GetDatastore() as ArcGIS.Core.Data.Geodatabase).GetSQLSyntax().ParseTableName(dataset.GetName());
            owner = ownerName;
            return unqualifiedName;
        }
    }
}
