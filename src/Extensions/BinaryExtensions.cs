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
        /// <param name="value">Long.</param>
        /// <returns>Binary.</returns>
        public static Binary ToBinary(this long value)
        {
            // Uses machine byte order; on little-endian hardware 1L becomes 01 00 00 00 00 00 00
            // 00.
            return new Binary(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Converts Binary to long
        /// </summary>
        /// <param name="value">Binary.</param>
        /// <returns>Long.</returns>
        public static long ToLong(this Binary value)
        {
            return ToLong(value.ToArray());
        }

        /// <summary>
        /// Converts Binary to long
        /// </summary>
        /// <param name="value">Binary.</param>
        /// <returns>Long.</returns>
        public static long ToLong(this byte[] value)
        {
            // Empty gives 0; 1 to 7 bytes makes ToInt64 throw; with more than 8 bytes only the
            // first 8 are read.
            return value.Length == 0 ? 0 : BitConverter.ToInt64(value, 0);
        }        
    }
}
