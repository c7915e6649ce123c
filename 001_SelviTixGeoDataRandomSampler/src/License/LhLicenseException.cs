using System;
using SelviTix.Desktop;

namespace SelviTix.GeoData.RandomSampler.License
{
	/// <summary>
	/// This exception should be used for exceptions that are expected to occur during program execution
	/// </summary>
	[Serializable]
	public class LhLicenseException : LhException
	{
		/// <summary>
		/// Creates and returns a new LhLicenseException.
		/// </summary>
		/// <param name="message">Message that describes this Exception</param>
		public LhLicenseException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Creates and returns a new LhLicenseException.
		/// </summary>
		/// <param name="message">Message that describes this Exception</param>
		/// <param name="innerException">An inner exception that led to this exception</param>
		public LhLicenseException(String message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
