using System.IO;
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Utility class for serializing and unserializing objects from the binary storage
    /// </summary>
    class MemoryStreamSerializer : IMemoryStreamSerializer
    {
        /// <summary>
        /// Serializes to stream.
        /// </summary>
        /// <param name="objectToSerialize">The object to serialize.</param>
        /// <returns></returns>
        public IMemoryBlobStream SerializeToStream(object objectToSerialize)
        {
            // The object is serialized to bytes first, then stored as the "Details" property of a
            // property set. The property set is persisted into the blob stream.
            MemoryStream detailsMemoryStream = new MemoryStream();
            Serializer serializer = new Serializer();
            serializer.Serialize(detailsMemoryStream, objectToSerialize);

            IPropertySet ps = new PropertySetClass();
            ps.SetProperty("Details", detailsMemoryStream.ToArray());

            IMemoryBlobStream blobMemoryStream = new MemoryBlobStreamClass();
            IPersistStream persistStream = ps as IPersistStream;
            persistStream.Save(blobMemoryStream, 0);
            return blobMemoryStream;
        }

        /// <summary>
        /// Deserializes the object from the stream.
        /// </summary>
        /// <param name="stream">The memory stream.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public object UnSerialize(IMemoryBlobStream stream, System.Type type)
        {
            // Reverses SerializeToStream. The blob must hold a persisted property set with a
            // "Details" byte array, or the cast fails.
            IPropertySet properties = new PropertySetClass();
            IPersistStream persistStream = properties as IPersistStream;
            persistStream.Load(stream);

            byte[] detailsBlob = (byte[])properties.GetProperty("Details");
            object objectToReturn;
            using (MemoryStream detailsMemoryStream = new MemoryStream(detailsBlob))
            {
                Serializer serializer = new Serializer();
                objectToReturn = serializer.Deserialize(detailsMemoryStream, type);
            }
            return objectToReturn;
        }
    }
}
