using System;

namespace SelviTix.GeoData.Common.Util
{
    /// <summary>
    /// Thrown by Logger when the log cannot be initialized or written.
    /// </summary>
    public class LogException : Exception
    {
        public LogException(string message) : base(message) { }
    }
}
