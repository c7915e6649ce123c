/*
 * Declares a logger with error, info and debug levels; error and debug can also take an exception.
 */
using System;

namespace SelviTix.Desktop.Logging
{
    public interface ILhLogger
    {
        void Error(string message, Exception e);
        void Error(string message);
        void Info(string message);
        void Debug(string message, Exception e);
        void Debug(string message);
    }
}
