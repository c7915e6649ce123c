namespace SelviTix.GeoData.Sentry.CommandLine
{
    using SelviTix.GeoData.Sentry.Common;

    using System;

    /// <summary>
    /// Indicates an exception with an argument while processing the Sentry 
    /// command.
    /// </summary>
    /// 
    /// <remarks>
    /// Instances of <see cref="SentryArgsException"/> are thrown by the 
    /// Sentry command-line facility, to signal errors detected in the 
    /// arguments of a Sentry command. Such an exception does not indicate an 
    /// error in Sentry itself; the program should handle it by producing an 
    /// appropriate user message, then exiting. An instance provides user 
    /// diagnostic information in its <see cref="SentryException.Message"/> 
    /// property inherited from <see cref="SentryException"/>.
    /// </remarks>
    internal class SentryArgsException : SentryException
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="SentryArgsException"/> class with 
        /// a specified error message.
        /// </summary>
        /// 
        /// <param name="message">A message that describes the error.</param>
        public SentryArgsException(
            string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="SentryArgsException"/> class with 
        /// a specified error message and a reference to the inner exception 
        /// that is the cause of this exception.
        /// </summary>
        /// 
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">A reference to the inner exception that is 
        /// the cause of this exception. If the innerException parameter is 
        /// not a null reference, the current exception is raised in a catch 
        /// block that handles the inner exception.</param>
        public SentryArgsException(
            string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
