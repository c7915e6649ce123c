using SelviTix.Desktop;
using System;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Unable to store or access the stored object
    /// </summary>
    public class RepositoryException : LhException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public RepositoryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public RepositoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
