/*
 * Declares a smaller logging contract with information, warning and error methods; errors carry an
 * NLog level and an exception.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    using System;
    using NLog;

    public interface ILogWriter
    {
        void LogInformation(string content);

        void LogError(LogLevel level, string content, Exception exception);

        void LogWarning(string content);
    }
}
