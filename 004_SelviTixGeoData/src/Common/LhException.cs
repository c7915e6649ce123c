/*
 * Base exception for this library, carrying a message and optionally the exception that caused it.
 */
using System;

namespace SelviTix.GeoData.Common
{
    public class LhException : Exception
    {
        public LhException(String message)
            : base(message) { }

        public LhException(String message, Exception innerException)
            : base(message, innerException) { }
    }
}
