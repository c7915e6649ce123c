/*
 * Exception type carrying only a message, optionally with an inner exception, and adding no
 * members of its own.
 */
using System;

namespace SelviTix.GeoData.Common.Util
{
    public class EsriLicenseException : Exception
    {
        public EsriLicenseException(string message)
            : base(message)
        {
        }
        public EsriLicenseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

}
