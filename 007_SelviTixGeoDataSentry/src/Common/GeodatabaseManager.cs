/*
 * Holds one database connection created by the factory; Connect also stores the connection string
 * and user in settings, while TestConnect only opens the connection.
 */
using SelviTix.GeoData.Common.DataAccess;


namespace SelviTix.GeoData.Sentry.Common
{
    public class GeodatabaseManager
    {
        private LhGeodatabase db;
    
        public GeodatabaseManager()
        {

        }

        public LhGeodatabase Db
        {
            get
            {
                // Guards every use of the connection made through Db until TestConnect or Connect
                // has run.
                if (db == null) throw new LhGdbException("No underlying connection.  Please connect to a database.");
                return db;
            }
        }

        public void TestConnect(string connectionString, string dbUser)
        {
            db = GeodatabaseFactory.Create(connectionString, dbUser);
        }

        public void Connect(string connectionString, string dbUser)
        {
            db = GeodatabaseFactory.Create(connectionString, dbUser);
            SentrySettings.Default.LastConnection = connectionString;
            SentrySettings.Default.DefaultOwnerLastSelection = dbUser;
        }

        /// <summary>
        /// These read db directly, without the guard above, so they need a prior connect.
        /// </summary>
        public string ConnectionString => db.ConnectionString;
        public string FullLastConnectionString => db.FullConnectionString;

        public bool IsConnected => db != null;

    }
}
