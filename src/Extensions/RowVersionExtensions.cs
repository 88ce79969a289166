using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Providing utility to manipulate RowVersion structure in Data Entity objects.
    /// </summary>
    public static class RowVersionExtensions
    {
        /// <summary>
        ///   This method gets a sum of all row versions and return as the aggregated version.
        /// </summary>
        /// <param name="this">A collection of RowVersion byte array in Long</param>
        /// <returns>Aggregaged Long Value</returns>
        public static long CreateAggregateRowVersion(this IEnumerable<byte[]> @this)
        {
            // Each array goes through ToLong: empty counts as 0, and 1 to 7 bytes throws.
            var rowVersions = @this.Select(x => x.ToLong()).ToList();
            // A plain sum, e.g. 1, 2, 3 gives 6. Different sets can share a total (1+4 and 2+3).
            return !rowVersions.Any() ? 0 : rowVersions.Aggregate((a, b) => a + b);
        }
    }
}
