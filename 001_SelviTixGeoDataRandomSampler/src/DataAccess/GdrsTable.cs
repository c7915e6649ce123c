/*
 * Pairs the sampler's ITable with details of how the connection to it went, and only code in this
 * assembly can create one or set most of its fields. ConnectionState's first member is
 * InvalidPermissions, so a fresh ConnectionInformation reports that state until State is assigned.
 */
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    public class GdrsTable
    {
        internal GdrsTable()
        {
            Information = new ConnectionInformation();
        }
        
        public ITable Table { get; internal set; }
        public ConnectionInformation Information { get; internal set; }

        public class ConnectionInformation
        {
            public string TableName { get; internal set; }
            public ConnectionState State { get; internal set; }
          
            public string StateAsString
            {
                get { return State.ToUiString(); }
            }
            
            public string Path { get; set; }
            public string Instance { get; internal set; }
            public string Server { get; internal set; }
            public string WorkspaceOwner { get; internal set; }
        }

        public enum ConnectionState
        {
            InvalidPermissions,
            TableNotPresent,
            Connected
        }
    }
}
