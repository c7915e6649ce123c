using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Sentry.GDBDefinition.Model;

namespace SelviTix.GeoData.Sentry.GDBDefinition
{
    /// <summary>
    /// Reads the item definitions that the geodatabase keeps in its GDB_Items table (columns Name, Type
    /// and the Definition XML) into the DE… model classes.
    /// </summary>
    public class GDBDefinitionManager
    {
        public const string GeometricNetworkType = "Geometric Network";
        public const string UtilityNetworkType = "Utility Network";
        public const string FeatureClassType = "Feature Class";

        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly Geodatabase geodatabase;

        public GDBDefinitionManager(Geodatabase geodatabase)
        {
            this.geodatabase = geodatabase;
        }

        /// <summary>
        /// Names of the items of a type, for example "Geometric Network".
        /// </summary>
        public IEnumerable<string> GetNamesOfType(string type)
        {
            return GetItems(type).Select(item => item.Key).ToList();
        }

        public DEGeometricNetwork GetGeometricNetworkInfo(string name)
        {
            return GetDefinition<DEGeometricNetwork>(GeometricNetworkType, name);
        }

        public DEFeatureClassInfo GetFeatureClassInfo(string name)
        {
            return GetDefinition<DEFeatureClassInfo>(FeatureClassType, name);
        }

        public DEUtilityNetwork GetUtilityNetworkInfo(string name)
        {
            return GetDefinition<DEUtilityNetwork>(UtilityNetworkType, name);
        }

        /// <summary>
        /// Deserializes the definition of the named item; null when there is no such item. The xsi:type
        /// attributes of the stored XML are dropped first, since the model classes carry no type map.
        /// </summary>
        private T GetDefinition<T>(string type, string name) where T : class
        {
            string xml = GetItems(type).Where(item => string.Equals(item.Key, name, StringComparison.OrdinalIgnoreCase))
                                       .Select(item => item.Value).FirstOrDefault();
            if (xml == null)
            {
                return null;
            }
            var document = XDocument.Parse(xml);
            document.Descendants().Attributes(Xsi + "type").Remove();
            using (var reader = document.CreateReader())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        private List<KeyValuePair<string, string>> GetItems(string type)
        {
            var items = new List<KeyValuePair<string, string>>();
            using (Table table = geodatabase.OpenDataset<Table>("GDB_Items"))
            using (RowCursor cursor = table.Search(new QueryFilter(), false))
            {
                while (cursor.MoveNext())
                {
                    Row row = cursor.Current;
                    if (string.Equals(row["Type"] as string, type, StringComparison.OrdinalIgnoreCase))
                    {
                        items.Add(new KeyValuePair<string, string>((string)row["Name"], row["Definition"] as string));
                    }
                }
            }
            return items;
        }
    }
}
