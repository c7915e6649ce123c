using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Common.DataAccess
{
   /// <summary>
   /// geodatabase abstraction
   /// </summary>
   public interface IGeodatabase : IDisposable
   {
      /// <summary>
      /// get the properties of the underlying geodatabase connection
      /// </summary>
      GeodatabaseProperties Properties { get; }

      /// <summary>
      /// get the type of the underlying geodatabase
      /// </summary>
      GeodatabaseType GeodatabaseType { get; }

      /// <summary>
      /// gets the type of sde connection
      /// </summary>
      SdeConnectionType SdeConnectionType { get; }

      /// <summary>
      /// get the columns for all the tables and featureclasses in the geodatabase
      /// </summary>
      LhColumn[] AllColumns { get; }

      /// <summary>
      /// gets all the feature classes in the geodatabase
      /// </summary>
      LhStringKeyDictionary<LhFeatureClass> FeatureClasses { get; }

      /// <summary>
      /// get tables in the geodatabase
      /// </summary>
      LhStringKeyDictionary<LhTable> Tables { get; }

      /// <summary>
      /// Gets the attribute domains defined in the geodatabase.
      /// </summary>
      Domains Domains { get; }

      /// <summary>
      /// gets a LhDataset given a dataset name
      /// </summary>
      /// <param name="name">dataset name</param>
      /// <returns>LhDataset</returns>
      LhDataset GetDataset(string name);

      /// <summary>
      /// given a row in a geodatabase, return an LhDataset object
      /// </summary>
      /// <param name="row"></param>
      /// <returns></returns>
      LhDataset GetDataset(IRow row);

      /// <summary>
      /// db owner
      /// </summary>
      string DbOwner { get; }

      /// <summary>
      /// The underlying ArcObjects workspace that the other members describe.
      /// </summary>
      IWorkspace Workspace { get; }

      /// <summary>
      /// Workspace cache associated with this geodatabase.
      /// </summary>
      ILhWorkspaceCache WorkspaceCache { get; }

      /// <summary>
      /// Returns grid information for rows of the named table matching the where clause; cutoff is
      /// passed through to the implementation.
      /// </summary>
      IList<GridInfo> GetGridInfo(string tableName,string whereClause, int cutoff);
      /// <summary>
      /// Returns the feature dataset and geometric network for the named table through the out
      /// parameters.
      /// </summary>
      void GetTestInfo(string tableName, out string featureDataset, out string geometricNetwork);

      /// <summary>
      /// True when the named table belongs to the database owner.
      /// </summary>
      bool IsOwner(string tableName);
   }
}
