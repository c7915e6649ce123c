namespace SelviTix.GeoData.RandomSampler.Domain
{
    using System;

    using ESRI.ArcGIS.esriSystem;

    /// <summary>
    /// Interface describing the serialization and deserialization of objects to and from IMemoryBlobStreams
    /// </summary>
    public interface IMemoryStreamSerializer
    {
        /// <summary>
        /// Serializes an object and returns as an IMemoryBlobStream object.
        /// </summary>
        /// <param name="objectToSerialize">Object to serialize.</param>
        /// <returns>IMemoryBlobStream with serialized objects data.</returns>
        IMemoryBlobStream SerializeToStream(object objectToSerialize);

        /// <summary>
        /// UnSerializes an object.
        /// </summary>
        /// <param name="stream">Stream to unserialize.</param>
        /// <param name="type">Type of object to create</param>
        /// <returns>Object based on conversion from IMemoryBlobStream data</returns>
        object UnSerialize(IMemoryBlobStream stream, Type type);
    }
}
