// Stand-in for ArcObjects esriSystem classes (ESRI.ArcGIS.esriSystem): property sets that persist into memory blob
// streams (the form BLOB fields take), and unit conversion. Written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>Named values; persists its string and byte[] values into a MemoryBlobStreamClass.</summary>
    public class PropertySetClass : IPropertySet, IPersistStream
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void SetProperty(string name, object value) => properties[name] = value;

        /// <summary>Null when the property is not set.</summary>
        public object GetProperty(string name) => properties.TryGetValue(name, out var value) ? value : null;

        public void Save(IStream stream, int fClearDirty)
        {
            var buffer = new MemoryStream();
            using (var writer = new BinaryWriter(buffer))
            {
                writer.Write(properties.Count);
                foreach (var property in properties)
                {
                    writer.Write(property.Key);
                    switch (property.Value)
                    {
                        case byte[] bytes:
                            writer.Write((byte)1);
                            writer.Write(bytes.Length);
                            writer.Write(bytes);
                            break;
                        case string text:
                            writer.Write((byte)2);
                            writer.Write(text);
                            break;
                        case null:
                            writer.Write((byte)0);
                            break;
                        default:
                            // Values other than byte[], string or null throw here, whereas an
                            // ArcObjects property set also persists numbers and other values.
                            throw new NotSupportedException("A property set value of type " + property.Value.GetType() + " cannot be persisted.");
                    }
                }
            }
            ((MemoryBlobStreamClass)stream).Data = buffer.ToArray();
        }

        public void Load(IStream stream)
        {
            properties.Clear();
            using (var reader = new BinaryReader(new MemoryStream(((MemoryBlobStreamClass)stream).Data)))
            {
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    string name = reader.ReadString();
                    switch (reader.ReadByte())
                    {
                        case 1: properties[name] = reader.ReadBytes(reader.ReadInt32()); break;
                        case 2: properties[name] = reader.ReadString(); break;
                        default: properties[name] = null; break;
                    }
                }
            }
        }
    }

    /// <summary>Bytes in memory; the value of a BLOB field.</summary>
    public class MemoryBlobStreamClass : IMemoryBlobStream
    {
        internal byte[] Data { get; set; } = new byte[0];
    }

    public class UnitConverterClass : IUnitConverter
    {
        public double ConvertUnits(double value, esriUnits inUnits, esriUnits outUnits) => value * MetersPer(inUnits) / MetersPer(outUnits);

        /// <summary>
        /// Only feet have a factor here; any other unit, inches or miles alike, counts as one
        /// metre, unlike ArcObjects, which converts each esriUnits value by its own size.
        /// </summary>
        private static double MetersPer(esriUnits units) => units == esriUnits.esriFeet ? 0.3048 : 1.0;
    }
}
