/*
 * Declares a wrapper over NLog-style logging, with one message method per severity, an exception
 * method that takes an explicit level, and Flush.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    using System;
    using NLog;
    
    public interface INLogWrapper
    {
        void Info(string message);

        void Warn(string message);
        
        void Error(string message);
        
        void LogException(LogLevel level, string message, Exception ex);

        void Trace(string message);

        void Debug(string message);

        void Fatal(string message);

        void Flush();
    }
}
