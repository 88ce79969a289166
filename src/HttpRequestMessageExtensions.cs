using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using VALNEVIK.AccountRight.API.Core.Interfaces.DTOs;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;

namespace VALNEVIK.AccountRight.API.Core.Utilities
{
    /// <summary>
    /// Provides extension methods for HttpRequestMessage.
    /// </summary>
    public static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// Get and Set share this key, so both always read and write the same property slot.
        /// </summary>
        private const string LogContextPropertyKey = "ApiRequestContext";

        /// <summary> Returns true if request checks for accepted types as pdf, else false. </summary>
        /// <param name="request"> The request to see its media types accepted.  </param>
        /// <returns> true if request accepts pdf, else false. </returns>
        public static bool IsPdfRequest(this HttpRequestMessage request)
        {
            // This is a case-insensitive substring match on each Accept media type; it returns
            // false when there is no Accept header.
            return request.Headers.Accept.FirstOrDefault(t => t.MediaType.ToLower().Contains("application/pdf")) != null;
        }

        /// <summary>
        /// Gets the API request context associated with this HttpRequestMessage, if one is available.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The log context or <see langword="null"/> if no log context is available.</returns>
        public static IApiRequestContext GetApiRequestContext(this HttpRequestMessage request)
        {
            if (!request.Properties.ContainsKey(LogContextPropertyKey))
            {
                return null;
            }

            // A stored null returns null; a stored value of another type throws
            // InvalidCastException.
            return (IApiRequestContext)request.Properties[LogContextPropertyKey];
        }

        /// <summary>
        /// Sets the API request context associated with this HttpRequestMessage, if one is available.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="context">The log context.</param>
        public static void SetApiRequestContext(this HttpRequestMessage request, IApiRequestContext context)
        {
            // Overwrites any earlier context on this request; storing null makes Get return null.
            request.Properties[LogContextPropertyKey] = context;
        }
    }
}
