/*
 * Converts objects to and from XML with XmlSerializer. Serialize uses the object's runtime type,
 * and disposing the StreamWriter also closes the caller's stream. Deserialize disposes the stream
 * it is given, and it prohibits DTDs and sets no resolver, so no external entities are fetched.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    internal class Serializer
    {

        internal void Serialize(Stream stream, object objToSerialize)
        {
            using (StreamWriter sw = new StreamWriter(stream))
            {
                var ser = new XmlSerializer(objToSerialize.GetType());
                ser.Serialize(sw, objToSerialize);
                sw.Flush();
            }
        }


        internal object Deserialize(Stream stream, Type type)
        {
            using (stream)
            {
                var ser = new XmlSerializer(type);
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(stream, settings))
                {
                    var obj = ser.Deserialize(reader);
                    return obj;
                }
            }
        }
    }
}
