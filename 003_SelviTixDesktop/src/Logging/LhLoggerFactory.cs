/*
 * Sets up log4net once and hands out ILhLogger wrappers around one shared logger. The first Create
 * call loads the XML configuration file, fetches the named logger, and points the first root file
 * appender at a file under the user's local application data folder. Later calls skip this and
 * reuse the stored logger. The other overloads only fill in defaults, and every failure surfaces
 * as a LogFileException.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace SelviTix.Desktop.Logging
{
    public class LhLoggerFactory
    {
        /// <summary>
        /// Set on the first configuration and never reset, so later Create calls ignore their
        /// arguments.
        /// </summary>
        private static ILog log;

        public LhLoggerFactory() { }

        public static ILhLogger Create(String configFilenamePath, String logFileName)
        {
            // Defaults are logger name "LogFileAppender" and folder "log", so "app.log" becomes
            // <LocalApplicationData>\log\app.log.
            return Create(configFilenamePath, logFileName, "LogFileAppender", "log");
        }

        public static ILhLogger Create(String configFilenamePath, String logFileName, String loggerName, String logDirectoryName)
        {
            try
            {
                if (log == null)
                {
                    if (!System.IO.File.Exists(configFilenamePath))
                    {
                        throw new LogFileException("Unable to find configuration file " + configFilenamePath + ".");
                    }

                    var logFileConfigInfo = new System.IO.FileInfo(configFilenamePath);

                    log4net.Config.XmlConfigurator.Configure(logFileConfigInfo);
                    log = LogManager.GetLogger(loggerName);

                    string applicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string logDirectoryFilenamePath = System.IO.Path.Combine(logDirectoryName, logFileName);

                    SetNewLogFilePath(System.IO.Path.Combine(applicationDataPath, logDirectoryFilenamePath));
                }

                return new Log4NetLogger(log);                
            }
            catch (Exception ex)
            {
                // Every failure, including the missing-file case above, becomes a LogFileException
                // whose message is this prefix followed by the original message.
                throw new LogFileException("Unable to complete configuration of logging artifacts. " + ex.Message);
            }
        }

        public static ILhLogger Create(String configFilenamePath, String logFileName, String logDirectoryName)
        {
            return Create(configFilenamePath, logFileName, "LogFileAppender", logDirectoryName);
        }

        static void SetNewLogFilePath(string newLogFilePath)
        {
            // Searches only the root logger's appenders and moves only the first FileAppender
            // found; without one, the configured paths stay unchanged.
            var hierarchy = (Hierarchy)LogManager.GetRepository();

            foreach (log4net.Appender.IAppender appender in hierarchy.Root.Appenders)
            {
                if (appender is FileAppender)
                {
                    var fileAppender = (FileAppender)appender;
                    fileAppender.File = newLogFilePath;
                    // The new File value applies only after the options are re-activated, which
                    // reopens the appender at the new path.
                    fileAppender.ActivateOptions();
                    break;
                }
            }
        }
    }

    public class LogFileException : LhException
    {
        public LogFileException(String message)
            : base(message) { }

        public LogFileException(String message, Exception innerException)
            : base(message, innerException) { }
    }
}
