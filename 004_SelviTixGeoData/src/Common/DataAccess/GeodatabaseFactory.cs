/*
 * Creates connected LhGeodatabase objects and caches their properties per connection string and
 * user, so a later connection with the same pair starts from a copy of what was already loaded.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess.WorkspaceFactories;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Common.DataAccess
{
	/// <summary>
	///     Summary description for GeodatabaseFactory.
	/// </summary>
	public class GeodatabaseFactory
	{
		private static readonly IDictionary<string, GeodatabaseProperties> cachedProperties =
			new Dictionary<string, GeodatabaseProperties>();

		public static LhGeodatabase Create(string connectionString, string user)
		{
			try
			{
				IWorkspaceFactory factory;

				// A path ending in .gdb in any letter case, e.g. city.GDB, selects the file
				// geodatabase factory; anything else is treated as an SDE connection.
				if (connectionString.ToUpper().EndsWith(".GDB"))
				{
					factory = new FileGeodatabaseWorkspaceFactory();
				}
				else
				{
					factory = new SdeWorkspaceFactory();
				}

				LhGeodatabase gdb;

				string key = connectionString + user;
				if (cachedProperties.Keys.Contains(key))
				{
					// A clone is passed in so this connection cannot change the cached object
					// directly.
					gdb = new LhGeodatabase(factory, cachedProperties[key].Clone());
				}
				else
				{
					gdb = new LhGeodatabase(factory);
				}

				gdb.Connect(connectionString, user);

				// Stores the connected instance's own properties, replacing any earlier cache
				// entry for the key.
				cachedProperties[key] = gdb.Properties;

				return gdb;
			}
			catch (System.Exception ex)
			{
				Logger.Error("GeodatabaseFactory.Create", ex);
				// Rethrows after logging, keeping the original stack trace.
				throw;
			}
		}

		public static LhGeodatabase Create(string connectionString)
		{
			return Create(connectionString, string.Empty);
		}

		public static IDictionary<string, GeodatabaseProperties> CachedProperties
		{
			get { return cachedProperties; }
		}
	}
}
