/*
 * Wraps a log4net ILog behind ILhLogger. It has the same level checks and members as
 * Log4NetLogger, but lives inside the Logging namespace and is internal by default.
 */
using System;

namespace SelviTix.Desktop.Logging
{
    class LhLogger : ILhLogger
    {
        private readonly log4net.ILog log;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create instances around
        /// its own ILog.
        /// </summary>
        internal LhLogger(log4net.ILog log)
        {
            this.log = log;
        }

        public void Error(String message, Exception e)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(message, e);
            }
        }

        public void Error(String message)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(message);
            }
        }

        public void Info(String message)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(message);
            }
        }

        public void Debug(String message, Exception e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(message, e);
            }
        }

        public void Debug(String message)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(message);
            }
        }
    }
}
