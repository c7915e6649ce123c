using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.Common
{
    /// <summary>
    /// Reads objects from XML files, such as the .lh suite files.
    /// </summary>
    public class Serializer : ISerializer
    {
        public object Deserialize(string fileName, Type type)
        {
            var ser = new XmlSerializer(type);
            // DTDs are prohibited and external resources are never resolved while reading the file.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var stream = File.OpenRead(fileName))
            using (var reader = XmlReader.Create(stream, settings))
            {
                return ser.Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes the object as XML, replacing the file.
        /// </summary>
        public void Serialize(string fileName, object o)
        {
            var ser = new XmlSerializer(o.GetType());
            using (var stream = File.Create(fileName))
            {
                ser.Serialize(stream, o);
            }
        }
    }
}
