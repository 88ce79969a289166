using System;
using System.Text;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Provides a detailed presentation of Trace Record.
    /// </summary>
    public class DetailedTraceRecord
    {
        /// <summary>
        /// HttpRequest Uri.
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// HttpRequest Id.
        /// </summary>
        public Guid RequestId { get; set; }

        /// <summary>
        /// SDK HttpMethod being traced.
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// The String Serialized request Headers.
        /// </summary>
        public string Headers { get; set; }

        /// <summary>
        /// The String Serialized HttpMethod.
        /// </summary>
        public string RequestBody { get; set; }

        /// <summary>
        /// In most cases the identify of the caller.
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// Creates a logging friendly representation of Trace Record.
        /// </summary>
        /// <returns>String Detailed Trace Record information</returns>
        public string Format()
        {
            // 6 is an initial capacity, not a field count; the builder grows as needed.
            var sb = new StringBuilder(6);
            // Fields are space-separated with fixed labels in fixed order, e.g. "Uri:...
            // RequestId:... InternalOperationName:...". A null property prints as nothing after
            // its colon.
            sb.AppendFormat("Uri:{0}", Uri);
            sb.AppendFormat(" RequestId:{0}", RequestId);
            sb.AppendFormat(" InternalOperationName:{0}", OperationName);
            sb.AppendFormat(" Header:{0}", Headers);
            sb.AppendFormat(" RequestBody:{0}", RequestBody);
            sb.AppendFormat(" Operator:{0}", Operator);

            return sb.ToString();
        }
    }
}
