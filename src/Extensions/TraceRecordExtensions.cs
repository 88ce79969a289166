/*
 * Turns an ASP.NET Web API TraceRecord into one line of text for the trace log, and
 * HuxleyLogger.WriteTrace calls it for each trace. FormatRequest copies the request fields into a
 * DetailedTraceRecord and lets its Format method build the line. The Headers field comes from
 * PrepareHeaders, which flattens the request headers into "Key=value;" text.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Http.Tracing;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Provides Extension methods to print out a helper presentation of Trace Records.
    /// </summary>
    public static class TraceRecordExtensions
    {
        /// <summary>
        /// Formats a TraceRecord.
        /// </summary>
        /// <param name="traceRecord">Trace Record.</param>
        public static string FormatRequest(this TraceRecord traceRecord)
        {
            // Records with no request or an empty RequestId give an empty string, so the trace log
            // line then holds only the prefix that HuxleyLogger adds.
            if (null == traceRecord.Request || Guid.Empty == traceRecord.RequestId)
            {
                return string.Empty;
            }

            var detailed = new DetailedTraceRecord
            {
                Uri = traceRecord.Request.RequestUri,
                RequestId = traceRecord.RequestId,
                RequestBody = traceRecord.Request.Method != null ? traceRecord.Request.Method.Method : string.Empty,
                Headers = PrepareHeaders(traceRecord),
                OperationName = traceRecord.Operation,
                Operator = traceRecord.Operator
            };

            return detailed.Format();
        }

        static string PrepareHeaders(TraceRecord traceRecord)
        {
            var standardHeaders = new StringBuilder();

            // Do skips headers whose value collection is null. It also catches any exception
            // thrown inside the lambda, so a failing header leaves whatever it had already
            // appended and the loop moves on to the next header.
            traceRecord.Request.Headers.ToList().ForEach(x => x.Value.Do(_ =>
                                                                         {
                                                                             var isAuthorizationHeader = string.Equals(x.Key, "Authorization", StringComparison.InvariantCultureIgnoreCase);
                                                                             standardHeaders.Append(x.Key);
                                                                             standardHeaders.Append("=");

                                                                             // Array values are written one by one, each followed
                                                                             // by a comma. For example, Accept with values a and
                                                                             // b gives "Accept=a,b,;".
                                                                             if (x.Value.GetType().IsArray)
                                                                             {
                                                                                 var arrayValue = x.Value as string[];

                                                                                 if (arrayValue != null)
                                                                                 {
                                                                                     foreach (var prop in arrayValue)
                                                                                     {
                                                                                         // Authorization values are cut to their first 15
                                                                                         // characters, so "Bearer abcdefghijkl" becomes
                                                                                         // "Bearer abcdefgh". A null value appends nothing
                                                                                         // but still gets its comma.
                                                                                         standardHeaders.Append(isAuthorizationHeader && prop != null ? prop.Substring(0, Math.Min(15, prop.Length)) : prop);
                                                                                         standardHeaders.Append(",");
                                                                                     }
                                                                                 }
                                                                             }
                                                                             else
                                                                             {
                                                                                 // A value that is not an array is appended as an
                                                                                 // object through its own ToString.
                                                                                 standardHeaders.Append(x.Value);
                                                                             }

                                                                             // Each header entry ends with a semicolon, including
                                                                             // the last one.
                                                                             standardHeaders.Append(";");
                                                                         }));

            return standardHeaders.ToString();
        }
    }
}
