/*
 * Exception type for license failures that carries a message and, optionally, the exception that
 * caused it.
 */
namespace SelviTix.GeoData.License
{
    using System;

    public class LhLicenseException : Exception
    {
        public LhLicenseException(string message)
            : base(message)
        {
        }

        public LhLicenseException(string message, Exception innerException)
            : base(message, innerException)
        { 
        }
    }
}
