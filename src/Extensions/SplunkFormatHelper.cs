using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using VALNEVIK.AccountRight.API.Core.Interfaces.DTOs;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Provider Splunk format helpers accordingly with standards.
    /// </summary>
    public static class SplunkFormatHelper
    {
        /// <summary>
        /// Pair's separator char.
        /// </summary>
        public const string KeyValuePairSeparator = ";";

        /// <summary>
        /// Prints out a logging friendly representation of key-value pair entities.
        /// </summary>
        /// <param name="pair">The pair.</param>
        /// <returns>A string representation of key-value pair.</returns>
        public static string FormatKeyValuePair(IEnumerable<KeyValuePair<LogItem, string>> pair)
        {
            // Values are not escaped, so a value containing ';' or '=' blurs the pair boundaries.
            return string.Join(KeyValuePairSeparator, pair.Select(t => FormatKeyValuePair(t.Key, t.Value)));
        }

        /// <summary>
        /// This is a 'blend' that allows combining the approach of the previous `Serizlize` method and ESB-Standards.
        /// It maintain the `codeArea` (which being replaced with `ipAddress` in ESB-Standards) but without the prefixes `;` separators.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="codeArea"></param>
        /// <param name="ipAddress"></param>
        /// <returns>request serialized.</returns>
        public static string Serialize(HttpRequestMessage request, string codeArea, string ipAddress)
        {
            // Order is fixed. The HttpHeaders value itself contains ';', e.g.
            // "HttpMethod=GET;Uri=/a?b=1;HttpHeaders=Accept=application/json;Host=h".
            var items = new List<KeyValuePair<LogItem, string>>
                        {
                            new KeyValuePair<LogItem, string>(LogItem.HttpMethod, request.Method.Method),
                            new KeyValuePair<LogItem, string>(LogItem.Uri, request.RequestUri.PathAndQuery), // ESB standards filter pattern `Uri=(.*?;)`!
                            new KeyValuePair<LogItem, string>(LogItem.HttpHeaders, string.Join(KeyValuePairSeparator, request.Headers.Select(SerializeHeader)))
                        };

            // Optional items are appended only when non-empty, so they may be absent from the
            // output.
            if (!string.IsNullOrEmpty(codeArea))
            {
                items.Add(new KeyValuePair<LogItem, string>(LogItem.CodeArea, codeArea));
            }

            if (!string.IsNullOrEmpty(ipAddress))
            {
                items.Add(new KeyValuePair<LogItem, string>(LogItem.IPAddress, ipAddress));
            }

            return FormatKeyValuePair(items);
        }

        /// <summary>
        /// Prints out a string format of inbound request with prefixes `;` as separators
        /// </summary>
        /// <param name="request">The http request</param>
        /// <param name="codeArea">An arbitrary string that we used to identify what process was running</param>
        /// <returns>request serialized.</returns>
        public static string Serialize(HttpRequestMessage request, string codeArea = null)
        {
            // The IP address is passed as null, so no IPAddress item is written.
            return Serialize(request, codeArea, null);
        }

        /// <summary>
        /// Prints out a string format of outbound response with prefixes `;` as separators
        /// </summary>
        /// <param name="response">The http response</param>
        /// <param name="codeArea">An arbitrary string that we used to identify what process was running</param>
        /// <returns></returns>
        public static string Serialize(HttpResponseMessage response, string codeArea = null)
        {
            var items = new List<KeyValuePair<LogItem, string>>
                        {
                            new KeyValuePair<LogItem, string>(LogItem.StatusCode, response.StatusCode.ToString()),
                            new KeyValuePair<LogItem, string>(LogItem.HttpHeaders, string.Join(KeyValuePairSeparator, response.Headers.Select(SerializeHeader)))
                        };

            if (!string.IsNullOrEmpty(codeArea))
            {
                items.Add(new KeyValuePair<LogItem, string>(LogItem.CodeArea, codeArea));
            }

            return FormatKeyValuePair(items);
        }

        /// <summary>
        /// Prints out a logging friendly representation of an inbound request in a Splunk format
        /// </summary>
        /// <param name="httpRequest">The http request message.</param>
        /// <param name="context">The Developer and CompanyFileId context.</param>
        /// <param name="codeArea">An arbitrary string used to identify what process was running</param>
        /// <returns></returns>
        public static string Serialize(HttpRequestMessage httpRequest, IApiRequestContext context, string codeArea = null)
        {
            // An empty company file id still adds the key, printed as "CFileId=" with nothing
            // after it.
            var pairs = new Dictionary<LogItem, string> { { LogItem.CFileId, context.CompanyFileId == Guid.Empty ? null : context.CompanyFileId.ToString() } };

            if (codeArea != null)
            {
                pairs[LogItem.CodeArea] = codeArea;
            }

            if (context.ConnectionContext != null)
            {
                pairs[LogItem.ProductCode] = context.ConnectionContext.ProductCode.ToString();
                pairs[LogItem.ProductVersion] = context.ConnectionContext.ProductVersion;
            }

            // The bool result is ignored; when the id is not in the path, Resource and Query are
            // simply missing.
            TryExtractUriSegments(context.CompanyFileId, httpRequest, pairs);
            return FormatKeyValuePair(pairs);
        }

        /// <summary>
        /// Formats a Key-Value (Log Item) pair
        /// </summary>
        /// <param name="key">The LogImt Id.</param>
        /// <param name="value">The value assigned to the LogItem.</param>
        /// <returns>string repsentation of a key-value pair.</returns>
        public static string FormatKeyValuePair(LogItem key, string value)
        {
            // The key text is the enum member name, so renaming a LogItem member changes the log
            // output. A null value prints as empty.
            return Enum.GetName(typeof(LogItem), key) + "=" + value;
        }

        /// <summary>
        /// Formats the key and value of a dictionary, specially used for headers.
        /// </summary>
        /// <param name="pair">The pair.</param>
        /// <returns>The string value of the pair</returns>
        static string SerializeHeader(KeyValuePair<string, IEnumerable<string>> pair)
        {
            // Authorization values are cut to their first 15 characters so the full credential is
            // not written out.
            var isAuthorizationHeader = pair.Key.Equals("Authorization", StringComparison.InvariantCultureIgnoreCase);
            var prefix = pair.Key +'=';
            // Null values are dropped; each remaining value gets its own "Key=" prefix, e.g.
            // "Accept=a;Accept=b".
            var notNullValues = pair.Value.Where(t => t != null);
            return isAuthorizationHeader
                ? string.Join(KeyValuePairSeparator, notNullValues.Select(t => prefix + t.Substring(0, Math.Min(15, t.Length))))
                : string.Join(KeyValuePairSeparator, notNullValues.Select(t => prefix + t));
        }

        /// <summary>
        /// Lookup Uri for `cfId` and split the relative Uri by scheme://host/x/abc?q=xyz into 
        /// scheme://host/abc and scheme://host/x and return as Resource and Query elements of a dictionary.
        /// </summary>
        /// <param name="cfId">The Company File id to lookup</param>
        /// <param name="httpRequest">The original http request.</param>
        /// <param name="segments">The segment values to </param>
        /// <returns>Whether a match was made.</returns>
        static bool TryExtractUriSegments(Guid cfId, HttpRequestMessage httpRequest, Dictionary<LogItem, string> segments)
        {
            segments[LogItem.HttpMethod] = httpRequest.Method.Method;
            var uri = httpRequest.RequestUri.AbsolutePath;

            // Without a company file id, the whole path becomes the Resource.
            if (cfId == Guid.Empty)
            {
                segments[LogItem.Resource] = uri;
                segments[LogItem.Query] = httpRequest.RequestUri.Query;
                return true;
            }

            string cfIdAsString = cfId.ToString();
            // Finds the first occurrence, case-insensitive; Guid.ToString gives the lowercase
            // hyphenated form.
            int indexOfCfId = uri.IndexOf(cfIdAsString, StringComparison.OrdinalIgnoreCase);

            if (indexOfCfId < 0)
            {
                return false;
            }

            // Resource is the path after the id, e.g. "/x/{id}/Contact/Customer" gives
            // "/Contact/Customer". Query keeps its leading '?' and is empty when there is none.
            segments[LogItem.Resource] = uri.Substring(indexOfCfId + cfIdAsString.Length);
            segments[LogItem.Query] = httpRequest.RequestUri.Query;
            return true;
        }
    }
}
