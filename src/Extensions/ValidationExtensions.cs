using System;
using System.Data;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Extends objects to add care validations.
    /// </summary>
    public static class ValidationExtensions
    {
        /// <summary>
        /// Null check  inside TEnitity.
        /// </summary>
        /// <typeparam name="T">Entity.</typeparam>
        /// <param name="this">The this.</param>
        /// <param name="message">The message.</param>
        /// <returns>Entity that just checked</returns>
        /// <exception cref="System.Data.NoNullAllowedException"></exception>
        public static T EnsureNotNull<T>(this T @this, string message = null) where T : class
        {
            if (null == @this)
            {
                // With no message, the exception carries an empty one. The same instance is
                // returned for chaining.
                throw new NoNullAllowedException(message ?? string.Empty);
            }

            return @this;
        }

        /// <summary>
        /// Ensures the argument not null.
        /// </summary>
        /// <typeparam name="T">Entity.</typeparam>
        /// <param name="this">The this.</param>
        /// <param name="argumentName">Name of the argument.</param>
        /// <returns>Entity that just checked</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static T EnsureArgumentNotNull<T>(this T @this, string argumentName) where T : class
        {
            if (null == @this)
            {
                // Same pattern for method parameters, but throws ArgumentNullException carrying
                // the given name.
                throw new ArgumentNullException(argumentName);
            }

            return @this;
        }
    }
}
