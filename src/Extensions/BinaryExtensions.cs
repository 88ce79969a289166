using System;
using System.Data.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Provides Extensions to Binary and Long classes.
    /// This is needed  for RowVersion 
    /// </summary>
    public static class BinaryExtensions
    {
        /// <summary>
        /// Converts long to Binary
        /// </summary>
        /// <param name="a">Long.</param>
        /// <returns>Binary.</returns>
        public static Binary ToBinary(this long a)
        {
            // Uses machine byte order; on little-endian hardware 1L becomes 01 00 00 00 00 00 00
            // 00.
            return new Binary(BitConverter.GetBytes(a));
        }

        /// <summary>
        /// Converts Binary to long
        /// </summary>
        /// <param name="a">Binary.</param>
        /// <returns>Long.</returns>
        public static long ToLong(this Binary a)
        {
            return ToLong(a.ToArray());
        }

        /// <summary>
        /// Converts Binary to long
        /// </summary>
        /// <param name="a">Binary.</param>
        /// <returns>Long.</returns>
        public static long ToLong(this byte[] a)
        {
            // Empty gives 0; 1 to 7 bytes makes ToInt64 throw; with more than 8 bytes only the
            // first 8 are read.
            return a.Length == 0 ? 0 : BitConverter.ToInt64(a, 0);
        }        
    }
}
