/*
 * Application exception with constructors for plain, formatted and wrapped messages.
 */
using System;

namespace SelviTix.Desktop
{
    public class LhException : Exception
    {
        public LhException(String message)
            : base(message) { }

        /// <summary>
        /// The values are applied with String.Format, so braces in the message must be valid
        /// placeholders; a message such as "{x}" throws FormatException.
        /// </summary>
        public LhException(String message, params String[] values)
            : base(String.Format(message, values)) { }

        public LhException(String message, Exception innerException)
            : base(message, innerException) { }

        public static LhException CreateFormattedMessage(string message, Exception innerException, params string[] values)
        {
            string formattedMessage = String.Format(message, values);
            return new LhException(formattedMessage, innerException);
        }
    }
}
