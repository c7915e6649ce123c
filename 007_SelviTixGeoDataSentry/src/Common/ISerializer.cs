/*
 * Writes an object to a named file and reads one back as a requested type.
 */
using System;

namespace SelviTix.GeoData.Sentry.Common
{
    public interface ISerializer
    {
        object Deserialize(string fileName, Type type);

        void Serialize(string fileName, object o);
    }
}
