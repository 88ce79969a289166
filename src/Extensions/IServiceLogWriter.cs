/*
 * Declares logging that ties each message to an HttpRequestMessage, with information, warning and
 * error methods plus Flush.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    using System;
    using System.Net.Http;
    using NLog;

    public interface IServiceLogWriter
    {
        void LogInformation(HttpRequestMessage request, string message);

        void LogError(HttpRequestMessage request, LogLevel level, string message, Exception exception);

        void LogWarning(HttpRequestMessage request, string message);

        void Flush();
    }
}
