using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Provides functional programing extensions.
    /// </summary>
    public static class FunctionalExtensions
    {
        /// <summary>
        /// Calls any void method receiving a T type.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <param name="this">this</param>
        /// <param name="action">The non-typed function returning void receiving a T type parameter</param>
        /// <returns>The same function but with a result return type</returns>
        public static T Do<T>(this T @this, Action<T> action) where T : class
        {
            // Null input skips the action and returns null.
            if (null == @this)
            {
                return default(T);
            }

            // Any exception from the action is swallowed and null returned, so a failed action
            // looks the same as a null input.
            try
            {
                action(@this);
                return @this;
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Adds the try - catch logic for any method performing a check of any not-nullable property.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <typeparam name="TResult">The return TResult</typeparam>
        /// <param name="this">this</param>
        /// <param name="func">The func to execute in order to check the not-nullable property.</param>
        /// <param name="defaultReturnValue">(Optional) A default value</param>
        /// <returns>The same function but with a TResult return type</returns>
        public static TResult Maybe<T, TResult>(this T @this, Func<T, TResult> func, TResult defaultReturnValue = default(TResult)) where T : class
        {
            // Unlike Do, there is no try/catch, so exceptions from func propagate. The default is
            // returned only when @this is null, not when func itself returns null.
            return null != @this ? func(@this) : defaultReturnValue;
        }

        /// <summary>
        /// Adds the try - catch logic for any method performing a check of not null properties.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <typeparam name="TResult">The return TResult</typeparam>
        /// <param name="this">this</param>
        /// <param name="func">The func to execute in order to check the not-nullable properties.</param>
        /// <param name="defaultReturnValue">(Optional) A default value</param>
        /// <returns>The same function but with a TResult return type and params</returns>
        public static TResult Maybe<T, TResult>(this T @this, Func<T, TResult> func, Func<TResult> defaultReturnValue) where T : class
        {
            // The default factory runs only when @this is null, so a costly default is built
            // lazily.
            return null != @this ? func(@this) : defaultReturnValue();
        }

        /// <summary>
        /// Check if any type parameter satisfies any "when" method predicates.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <param name="this">this</param>
        /// <param name="predicate">The predicated (method) to be executed in order to check the returning parameter validity.</param>
        /// <param name="defaultReturnValue">(Optional) A default value (the value to be returned if the predicate evaluates to null)</param>
        /// <returns>The same function but with a TResult return type and params</returns>
        public static T When<T>(this T @this, Func<T, bool> predicate, T defaultReturnValue = null) where T : class
        {
            // The predicate is never called on null; null input gives defaultReturnValue.
            return null != @this && predicate(@this) ? @this : defaultReturnValue;
        }

        /// <summary>
        /// Check if any type parameter satisfies any "Unless" method predicates.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <param name="this">this</param>
        /// <param name="predicate">The predicated (method) to be executed in order to check the returning parameter validity.</param>
        /// <param name="defaultReturnValue">(Optional) A default value (the value to be returned if the predicate evaluates to null)</param>
        /// <returns>The same function but with a TResult return type and params</returns>
        public static T Unless<T>(this T @this, Func<T, bool> predicate, T defaultReturnValue = null) where T : class
        {
            // This is the inverse of When: @this is kept only when the predicate is false.
            return null != @this && !predicate(@this) ? @this : defaultReturnValue;
        }

        /// <summary>
        /// Calls any method returning TResult type receiving a T type.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <typeparam name="TResult">The return TResult</typeparam>
        /// <param name="this">this</param>
        /// <param name="func">The non-typed function returning TResult receiving a T type parameter.</param>
        /// <returns>The TResult value from the function execution</returns>
        public static TResult Call<T, TResult>(this T @this, Func<T, TResult> func) where T : class
        {
            // Unlike Do, func runs even when @this is null. Any exception yields default(TResult),
            // which is 0 or false for value types.
            try
            {
                return func(@this);
            }
            catch (Exception)
            {
                return default(TResult);
            }
        }

        /// <summary>
        /// Calls any void method receiving a T type.
        /// </summary>
        /// <typeparam name="T">The parameter T</typeparam>
        /// <param name="this">this</param>
        /// <param name="func">The void function receiving a T type parameter</param>
        /// <returns>The return T value from the function execution</returns>
        public static T Call<T>(this T @this, Action<T> func) where T : class
        {
            // Also runs on null. Returns @this, or null if the action threw.
            try
            {
                func(@this);
                return @this;
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Gets the value or empty.
        /// </summary>
        /// <typeparam name="T">The IEnumerable List </typeparam>
        /// <param name="source">The IEnumerable T</param>
        /// <returns>The IEnumerable of T</returns>
        public static IEnumerable<T> GetValueOrEmpty<T>(this IEnumerable<T> source)
        {
            // A null sequence becomes an empty one; a non-null sequence is returned as is.
            return source.Maybe(t => t, Enumerable.Empty<T>());
        }
    }
}
