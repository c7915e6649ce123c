/*
 * Static logging front end over log4net that writes either to the console or to a log file that
 * rolls by size. Initialize must run before any file logging. It builds a log4net XML
 * configuration from the location, size and level arguments and fetches the named logger once.
 * Each write method checks LogToConsole first. Console output goes through Writeln and obeys On,
 * while file output goes to log4net and ignores On. Any failure while configuring or writing is
 * rethrown as LogException carrying the original message.
 */
using System;
using System.IO;
using System.Xml;
using log4net.Config;

namespace SelviTix.GeoData.Common.Util
{
	public class Logger
	{
		private static bool on = true;
		/// <summary>
		/// Format template filled by CreateXml: {0} is the file path, {1} the maximum size, {2} the
		/// layout pattern and {3} the level. It keeps two rolled backups and appends to an existing
		/// file.
		/// </summary>
		private const string Log4NetXml = "<log4net><logger name=\"Sentry.Logger\"><level value=\"{3}\"/><appender-ref ref=\"RollingFileAppender\" /></logger><appender name=\"RollingFileAppender\" type=\"log4net.Appender.RollingFileAppender\"><param name=\"File\" value=\"{0}\" /><param name=\"AppendToFile\" value=\"true\" /><param name=\"RollingStyle\" value=\"Size\" /><param name=\"MaxSizeRollBackups\" value=\"2\" /><param name=\"StaticLogFilename\" value=\"true\" /><param name=\"MaximumFileSize\" value=\"{1}\" /><layout type=\"log4net.Layout.PatternLayout\"><param name=\"ConversionPattern\" value=\"{2}\" /></layout></appender></log4net>";
		/// <summary>
		/// Passed to string.Format as an argument, not as the template, so its braces are copied as
		/// they are.
		/// </summary>
		private const string ConversionPattern = "%d{MMM dd yyyy HH:mm:ss} %-5p - %m%n";
		private static log4net.ILog logger;
		public const string LogLevelDebug = "DEBUG";
		public const string LogLevelInfo = "INFO";
		public const string LogLevelError = "ERROR";
		private static bool logToConsole;

		public static void Initialize(string logLocation, string logFilename, int maxSizeInKb, string logLevel)
		{
			try
			{
				// Only the first call configures log4net; later calls with other settings are
				// ignored.
				if (logger == null)
				{
					XmlConfigurator.Configure(CreateXml(logLocation, logFilename, maxSizeInKb, logLevel));
					logger = log4net.LogManager.GetLogger("Sentry.Logger");
				}
			}
			catch (Exception ex)
			{
				throw new LogException("Error Initializing Log File. " + ex.Message);
			}
		}

		public static bool On
		{
			get { return on; }
			set { on = value; }
		}

		public static bool LogToConsole
		{
			get { return logToConsole; }
			set { logToConsole = value; }
		}

		public static void Debug(string message)
		{
			try
			{
				if (logToConsole)
				{
					Writeln("Debug", message);
				}
				else
				{
					// Without Initialize, logger is null here, and the resulting
					// NullReferenceException is rethrown as a LogException.
					if (logger.IsDebugEnabled)
					{
						logger.Debug(message);
					}
				}
			}
			catch (Exception ex)
			{
				throw new LogException("Error Writing to Log File. " + ex.Message);
			}
		}

		/// <summary>
		/// Write info message to the log.
		/// </summary>
		public static void Info(string message)
		{
			try
			{
				if (logToConsole)
				{
					Writeln("Info", message);
				}
				else
				{
					if (logger.IsInfoEnabled)
					{
						logger.Info(message);
					}
				}
			}
			catch (Exception ex)
			{
				throw new LogException("Error Writing to Log File. " + ex.Message);
			}
		}

		/// <summary>
		/// Write error message to the log without exception.
		/// </summary>
		public static void Error(string message)
		{
			try
			{
				if (logToConsole)
				{
					Writeln("Error", message);
				}
				else
				{
					// Errors are written without a level check, unlike Debug and Info.
					logger.Error(message);
				}
			}
			catch (Exception ex)
			{
				throw new LogException("Error Writing to Log File. " + ex.Message);
			}
		}

		/// <summary>
		/// Write error message to the log with exception.
		/// </summary>
		public static void Error(string message, Exception ex)
		{
			try
			{
				if (logToConsole)
				{
					Writeln("Error", message + " Exception: " + ex.Message);
				}
				else
				{
					logger.Error(message, ex);
					// Only one level of inner exception is logged as a separate entry.
					if (ex.InnerException != null)
					{
						logger.Error("Inner Exception: ", ex.InnerException);
					}
				}
			}
			catch (Exception e)
			{
				throw new LogException("Error Writing to Log File. " + e.Message);
			}
		}

		/// <summary>
		/// Write exception message to the log
		/// </summary>
		public static void Error(Exception ex)
		{
			try
			{
				if (logToConsole)
				{
					// Console mode prints only the message, without stack trace or inner
					// exception.
					Writeln("Error", "Exception: " + ex.Message);
				}
				else
				{
					logger.Error(ex);
					if (ex.InnerException != null)
					{
						logger.Error("Inner Exception: ", ex.InnerException);
					}
				}

			}
			catch (Exception e)
			{
				throw new LogException("Error Writing to Log File. " + e.Message);
			}
		}

		private static void Writeln(string level, string message)
		{
			if (on)
			{
				Console.Out.WriteLine(string.Format(
					"{0} ({1}) {2}", DateTime.Now.ToString("hh:mm:ss:ff"), level, message));
				Console.Out.Flush();
			}
		}

		private static XmlElement CreateXml(string logLocation, string logFilename, int maxSizeInKb, string logLevel)
		{
			var xmlDoc = new XmlDocument();
			string log4Path;
			if (string.IsNullOrEmpty(logLocation))
			{
				log4Path = logFilename;
			}
			else
			{
				log4Path = Path.Combine(logLocation, logFilename);
			}

			// e.g. 1024 becomes "1024KB", the form written into MaximumFileSize.
			string maxSize = maxSizeInKb + "KB";
			string cLogLevel = logLevel;
			// A null or empty level falls back to INFO.
			if (string.IsNullOrEmpty(cLogLevel))
			{
				cLogLevel = LogLevelInfo;
			}

			var xml = string.Format(Log4NetXml, log4Path, maxSize, ConversionPattern, cLogLevel);

			xmlDoc.LoadXml(xml);

			// Returns the root log4net element, which is what XmlConfigurator.Configure is given.
			return (XmlElement)xmlDoc.GetElementsByTagName("log4net")[0];
		}
	}
}
