/*
 * Holds the loaded state of one geodatabase connection: connection details, domains, and the
 * feature classes and tables found in it, keyed by name. GetDataset resolves a name or a numeric
 * id to one of those datasets, searching feature classes before tables and throwing
 * LhInvalidTableException when nothing matches. Clone produces a copy whose domains and dataset
 * dictionaries are independent of the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Common.DataAccess
{
	/// <summary>
	///     Holds the instance of an Open SDE Environment.
	/// </summary>
	public class GeodatabaseProperties : ICloneable
	{
		private Domains domains = new Domains();
		private string connectionString;
		private string dbUser = String.Empty;
		private string dbOwner = String.Empty;
		private LhStringKeyDictionary<LhFeatureClass> featureClasses = new LhStringKeyDictionary<LhFeatureClass>();
		private LhStringKeyDictionary<LhTable> tables = new LhStringKeyDictionary<LhTable>();
		private SdeConnectionType sdeConnectionType;

		public String ConnectionString
		{
			get
			{
				// Returns only the part after the last backslash, e.g. C:\conn\prod.sde gives
				// prod.sde; with no backslash LastIndexOf returns -1 and the whole string comes
				// back.
				int fileNameStart = connectionString.LastIndexOf('\\');
				return connectionString.Substring(fileNameStart + 1);
			}
			set { connectionString = value; }
		}

		public String FullConnectionString
		{
			get { return connectionString; }
		}

		public String DbOwner
		{
			// Lowercased on read, while the stored value keeps its original case.
			get { return dbOwner.ToLower(); }
			set { dbOwner = value; }
		}

		public String DbUser
		{
			get { return dbUser; }
			set { dbUser = value; }
		}

		public LhDataset GetDataset(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				// Null or empty names give null rather than the exception an unknown name gets
				// below.
				return null;
			}
			else if (name.Contains('.'))
			{
				// Qualified names keep only their last part, e.g. gisdb.owner.Parcels becomes
				// Parcels.
				name = name.Split('.').Last();
			}

			LhDataset dataset = null;

			if (featureClasses.ContainsKey(name))
			{
				dataset = featureClasses[name];
			}
			else if (tables.ContainsKey(name))
			{
				dataset = tables[name];
			}

			if (dataset == null)
			{
				throw new LhInvalidTableException(name);
			}

			return dataset;
		}

		public LhDataset GetDataset(int dsid)
		{
			LhDataset result = null;
			// Feature classes win over tables when both hold the same DSID; within each, the first
			// match in enumeration order is returned.
			if (this.featureClasses.Any(w => w.Value.DSID == dsid))
			{
				result = this.featureClasses.First(w => w.Value.DSID == dsid).Value;
			}
			else if (this.tables.Any(w => w.Value.DSID == dsid))
			{
				result = this.tables.First(w => w.Value.DSID == dsid).Value;
			}

			if (result == null)
			{
				throw new LhInvalidTableException(dsid);
			}

			return result;
		}

		/// <summary>
		///     List of the featureclasses in the geodatabase.
		/// </summary>
		public LhStringKeyDictionary<LhFeatureClass> FeatureClasses
		{
			get { return featureClasses; }
		}

		/// <summary>
		///     List of the tables in the geodatabase.
		/// </summary>
		public LhStringKeyDictionary<LhTable> Tables
		{
			get { return tables; }
		}

		public GeodatabaseType GeodatabaseType
		{
			get; set;
		}

		public SdeConnectionType SdeConnectionType
		{
			get { return sdeConnectionType; }
			set { sdeConnectionType = value; }
		}

		public Domains Domains
		{
			get { return domains; }
		}

		public GeodatabaseProperties Clone()
		{
			// MemberwiseClone shares the strings and enum values, which cannot be changed in
			// place. The domains and both dictionaries are then rebuilt from clones of their
			// entries.
			GeodatabaseProperties clone = (GeodatabaseProperties)MemberwiseClone();
			clone.domains = domains.Clone();
			clone.featureClasses = new LhStringKeyDictionary<LhFeatureClass>();
			foreach (var element in featureClasses)
			{
				clone.featureClasses[element.Key] = element.Value.Clone();
			}

			clone.tables = new LhStringKeyDictionary<LhTable>();
			foreach (var element in tables)
			{
				clone.tables[element.Key] = element.Value.Clone();
			}

			return clone;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
	}
}
