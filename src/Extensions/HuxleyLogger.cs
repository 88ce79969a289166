using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Text;
using System.Web.Http.Tracing;
using VALNEVIK.AccountRight.API.Core.Interfaces.DTOs;
using NLog;
using ProductionStackTrace;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>    
    /// Base Log class.    
    /// </summary>    
    public class HuxleyLogger : ITraceWriter, IApiRequestLogWriter, IServiceLogWriter, ILogWriter
    {
        /// <summary>
        /// Gets or sets the APIRequestContext.
        /// </summary>
        public IApiRequestContext ApiRequestContext { get; set; }

        /// <summary>
        /// Gets or sets the Logger.
        /// </summary>
        public INLogWrapper Logger { get; private set; }

        /// <summary>    
        /// Class initializer.    
        /// </summary>    
        /// <param name="logger">Parameter.</param>    
        public HuxleyLogger(INLogWrapper logger)
        {
            Logger = logger;
        }

        /// <summary>    
        /// Class initializer.    
        /// </summary>    
        /// <param name="logger">Parameter.</param>    
        public HuxleyLogger(INLogWrapper logger, IApiRequestContext apiRequestContext)
        {
            Logger = logger;
            ApiRequestContext = apiRequestContext;
        }

        /// <summary>    
        /// Information Log.    
        /// </summary>    
        /// <param name="content">Parameter.</param>    
        public void LogInformation(string content)
        {
            Logger.Info(ComposeMessage(content, LogLevel.Info));
        }

        /// <summary>    
        /// Error Log.    
        /// </summary>    
        /// <param name="level">The log level to be applied.</param>    
        /// <param name="content">Parameter.</param>    
        /// <param name="exception">Exception instance.</param>    
        public void LogError(LogLevel level, string content, Exception exception)
        {
            // The level argument goes to NLog, but the text is always tagged LogLevel=Error. The
            // exception travels inside the text, not as NLog's exception argument.
            Logger.LogException(level, ComposeMessage(content, LogLevel.Error, exception: exception), null);
        }

        /// <summary>    
        /// Warning Log.    
        /// </summary>    
        /// <param name="content">Parameter.</param>    
        public void LogWarning(string content)
        {
            Logger.Warn(ComposeMessage(content, LogLevel.Warn));
        }

        /// <summary>    
        /// Trace Log.    
        /// </summary>    
        /// <param name="content">Parameter.</param>    
        public void LogTrace(string content)
        {
            Logger.Trace(ComposeMessage(content, LogLevel.Trace));
        }

        /// <summary>    
        /// Debug Log.    
        /// </summary>    
        /// <param name="content">Parameter.</param>    
        public void LogDebug(string content)
        {
            Logger.Debug(ComposeMessage(content, LogLevel.Debug));
        }

        #region [ASP.NET Web API Tracing API]
        /// <summary>
        /// HTTP Trace.
        /// </summary>
        /// <param name="request">The http request message.</param>
        /// <param name="category">The category.</param>
        /// <param name="level">The tce level.</param>
        /// <param name="traceAction">The action to trace.</param>
        public void Trace(HttpRequestMessage request, string category, TraceLevel level, Action<TraceRecord> traceAction)
        {
            var traceRecord = new TraceRecord(request, category, level);
            // The caller's action fills the record before it is written. Every Web API trace goes
            // to NLog at Trace level, whatever TraceLevel was requested.
            traceAction(traceRecord);
            WriteTrace(traceRecord, request);
        }

        /// <summary>
        /// HTTP Write Trace.
        /// </summary>
        /// <param name="rec">The record to write.</param>
        /// <param name="request">The http request message.</param>
        public void WriteTrace(TraceRecord rec, HttpRequestMessage request)
        {
            // FormatRequest returns an empty string when the record has no request or request id;
            // the prefix is still written.
            Logger.Trace(ComposeMessage(rec.FormatRequest(), LogLevel.Trace, request));
        }

        private string ComposeMessage(string content, LogLevel level, HttpRequestMessage httpRequest = null, Exception exception = null)
        {
            // A context stored on the request wins; without a request, the ApiRequestContext
            // property is used.
            var context = httpRequest != null ? httpRequest.GetApiRequestContext() : ApiRequestContext;
            var message = new StringBuilder();
            // Example result: "LogLevel=Info;CorrelationId=<id>;DevKey=<key>;content".
            message.Append(SplunkFormatHelper.FormatKeyValuePair(LogItem.LogLevel, level.Name));
            message.Append(SplunkFormatHelper.KeyValuePairSeparator);

            // With no context, the correlation id is taken from the request instead, and DevKey is
            // left out.
            if (null == context)
            {
                if (null == httpRequest)
                {
                    // With neither a context nor a request, the raw content is returned with no level
                    // or correlation id, followed by the exception stack when there is one.
                    return exception == null ? content : content + SplunkFormatHelper.KeyValuePairSeparator + GetFullStackTrace(exception);
                }

                message.Append(SplunkFormatHelper.FormatKeyValuePair(LogItem.CorrelationId, httpRequest.GetCorrelationId().ToString()));
                message.Append(SplunkFormatHelper.KeyValuePairSeparator);
            }
            else
            {
                message.Append(SplunkFormatHelper.FormatKeyValuePair(LogItem.CorrelationId, context.CorrelationId.ToString()));
                message.Append(SplunkFormatHelper.KeyValuePairSeparator);
                message.Append(SplunkFormatHelper.FormatKeyValuePair(LogItem.DevKey, context.DeveloperKey));
                message.Append(SplunkFormatHelper.KeyValuePairSeparator);                
            }

            message.Append(content);
            if (exception != null)
            {
                // The stack report goes after the content, separated by ';'.
                message.Append(SplunkFormatHelper.KeyValuePairSeparator);
                message.Append(GetFullStackTrace(exception));
            }

            return message.ToString();
        }
        #endregion
        #region [For Direct Calls from Web API and ESB JSON Lib]
        /// <summary>    
        /// Write Information Log.    
        /// </summary>    
        /// <param name="request">The original http request.</param>    
        /// <param name="content">Parameter.</param>    
        public void LogInformation(HttpRequestMessage request, string content)
        {
            Logger.Info(ComposeMessage(content, LogLevel.Info, request));
        }

        /// <summary>    
        /// Write Error Log.    
        /// </summary>    
        /// <param name="request">The original http request.</param>    
        /// <param name="level">The log level to be applied.</param>    
        /// <param name="content">Parameter.</param>    
        /// <param name="exception">Exception instance.</param>    
        public void LogError(HttpRequestMessage request, LogLevel level, string content, Exception exception)
        {
            // Same tagging as the other LogError: the text always says LogLevel=Error.
            Logger.LogException(level, ComposeMessage(content, LogLevel.Error, request, exception), null);
        }

        /// <summary>    
        /// Write Warning Log.    
        /// </summary>    
        /// <param name="request">The original http request.</param>    
        /// <param name="content">Parameter.</param>    
        public void LogWarning(HttpRequestMessage request, string content)
        {
            Logger.Warn(ComposeMessage(content, LogLevel.Warn, request));
        }
        #endregion        

        public void Flush()
        {
            Logger.Flush();
        }
        #region Private
        static string GetFullStackTrace(Exception e)
        {
            // Numbering starts at 1 for the outermost exception.
            int count = 1;
            var result = new StringBuilder();

            if (e != null)
            {
                var inner = e;
                // Only InnerException is followed, so an exception holding several inner
                // exceptions reports only the first chain.
                while (inner != null)
                {
                    result.Append(count);
                    result.Append(" : ");
                    result.AppendLine(inner.GetType().ToString());

                    result.AppendLine(Hyphens(40));
                    result.AppendLine(ExceptionReporting.GetExceptionReport(inner));
                    result.AppendLine(Hyphens(40));

                    result.AppendLine();
                    inner = inner.InnerException;
                    count++;
                }
            }
            else
            {
                // Reached only when e is null; ComposeMessage never calls this with null.
                result.AppendLine("Error Stack is empty.");
            }

            return result.ToString();
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Console.WriteLine(System.String)")]
        static string Hyphens(int length = 40)
        {
            return new string('-', length);
        }
        #endregion
    }
}
