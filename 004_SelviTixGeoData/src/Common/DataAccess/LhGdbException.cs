/*
 * Geodatabase-specific exception that carries a message and, optionally, the exception that caused
 * it.
 */
using System;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class LhGdbException : LhException
    {
        public LhGdbException(string message) : base(message) { }

        public LhGdbException(string message, Exception innerException) : base(message, innerException) { }
    }
}
