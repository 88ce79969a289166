using System.IO;
using Newtonsoft.Json;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// ETagExtensions, basicly calculates and tags your Entity.
    /// </summary>
    public static class ETagExtensions
    {
        /// <summary>
        /// Genrates eTag,
        /// (http://weblogs.asp.net/mschwarz/archive/2008/01/04/optimistic-concurrency-with-wcf-data-services-astoria-adding-etags.aspx , http://www.odata.org/
        /// </summary>
        /// <param name="entity">The entity to be tag.</param>
        /// <returns>Json generated string HashCode</returns>
        public static int GenerateEtag(this object entity)
        {
            var serializer = new JsonSerializer();

            using (TextWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, entity);
                // The same JSON text gives the same value within one process, but
                // string.GetHashCode is not guaranteed stable across processes or platforms.
                return writer.ToString().GetHashCode();
            }
        }
    }
}
