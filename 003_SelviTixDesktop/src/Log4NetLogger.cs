/*
 * Adapts a log4net ILog to ILhLogger. The class is declared outside any namespace and is usable
 * only inside its assembly. Each method checks the matching Is*Enabled flag first, so a call at a
 * disabled level does nothing. Only Error, Info and Debug are exposed.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;
using SelviTix.Desktop.Logging;

internal sealed class Log4NetLogger : ILhLogger
{
    readonly ILog log4NetLogger;

    /// <summary>
    /// The ILog is not null-checked; a null value fails on the first logging call.
    /// </summary>
    internal Log4NetLogger(ILog log)
    {
        log4NetLogger = log;
    }

    public void Error(string message, Exception e)
    {
        if (log4NetLogger.IsErrorEnabled)
        {
            log4NetLogger.Error(message, e);
        }
    }

    public void Error(string message)
    {
        if (log4NetLogger.IsErrorEnabled)
        {
            log4NetLogger.Error(message);
        }
    }

    public void Info(string message)
    {
        if (log4NetLogger.IsInfoEnabled)
        {
            log4NetLogger.Info(message);
        }
    }

    public void Debug(string message, Exception e)
    {
        if (log4NetLogger.IsDebugEnabled)
        {
            log4NetLogger.Debug(message, e);
            
        }
    }

    public void Debug(string message)
    {
        if (log4NetLogger.IsDebugEnabled)
        {
            log4NetLogger.Debug(message);
        }
    }
}
