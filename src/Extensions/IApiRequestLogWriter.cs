/*
 * Declares logging bound to a settable API request context, with one method per level; only the
 * error method also takes an NLog level and an exception.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    using System;
    using VALNEVIK.AccountRight.API.Core.Interfaces.DTOs;
    using NLog;

    public interface IApiRequestLogWriter
    {
        IApiRequestContext ApiRequestContext { get; set; }
        void LogInformation(string content);
        void LogError(LogLevel level, string content, Exception exception);
        void LogWarning(string content);
        void LogDebug(string content);
        void LogTrace(string content);
    }
}
