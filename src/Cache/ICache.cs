namespace VALNEVIK.AccountRight.API.Core.Utilities.Cache
{
    using System;

    /// <summary>
    /// A generic cache interface
    /// </summary>
    /// <typeparam name="T">The type of item to be held in the cache.</typeparam>
    public interface ICache<T>
    {
        /// <summary>
        /// Gets the specified key from the cache.
        /// </summary>
        /// <param name="key">The key to search for</param>
        T Get(string key);

        /// <summary>
        /// Sets the specified key with the specified timeSpan. Discards the old entry
        /// </summary>
        /// <param name="key">The key to be set</param>
        /// <param name="item">The item to be stored against key</param>
        /// <param name="timeSpan">The amount of time items should be cached for</param>
        void Set(string key, T item, TimeSpan timeSpan);

        /// <summary>
        /// Sets the specified key with the specified expiry. Discards the old entry
        /// </summary>
        /// <param name="key">The key to be set</param>
        /// <param name="item">The item to be stored against key</param>
        /// <param name="dateTimeOffset">The point in time at which the item expires</param>
        void Set(string key, T item, DateTimeOffset dateTimeOffset);

        /// <summary>
        /// Removes the specified key from the cache
        /// </summary>
        /// <param name="key">The key to be removed</param>
        T Remove(string key);
    }
}
