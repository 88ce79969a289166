using System;
using System.Runtime.Caching;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Cache
{
    /// <summary>
    /// Represents Cache, a singleton wrapper around any class MemoryCache.
    /// </summary>
    /// <typeparam name="T">Any class.</typeparam>
    public class Cache<T> : ICache<T>
    {
        /// <summary>
        /// Each closed generic type has its own static field. Cache&lt;A&gt; and Cache&lt;B&gt; are
        /// separate singletons with separate MemoryCache instances and never see each other's
        /// entries, despite the shared name.
        /// </summary>
        static readonly Cache<T> Instance = new Cache<T>();
        readonly MemoryCache _cache;

        private Cache()
        {
            _cache = new MemoryCache("ApiCache");
        }

        /// <summary>
        /// Get the Cache online generated.
        /// </summary>
        /// <returns>Cache online generated.</returns>
        public static Cache<T> GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Gets item based inside the Cache according to key. 
        /// </summary>
        /// <param name="key">Key used to find the item inside the Cache.</param>
        /// <returns>Object saved in the Cache.</returns>
        public T Get(string key)
        {
            // A missing or expired key comes back as null cast to T, so callers must handle null.
            return (T)_cache.Get(key);
        }

        /// <summary>
        /// Sets an item inside the Cache.
        /// </summary>
        /// <param name="key">Key used to find the item inside the Cache.</param>
        /// <param name="item">Entity to be cieved.</param>
        /// <param name="timeSpan">Fixed time item should live inside the cache</param>
        public void Set(string key, T item, TimeSpan timeSpan)
        {
            // This is sliding, not fixed: every read restarts the timeSpan countdown, so a key
            // read more often than that never expires.
            var cacheItemPolicy = new CacheItemPolicy { SlidingExpiration = timeSpan };

            _cache.Set(key, item, cacheItemPolicy);
        }

        /// <summary>
        /// Sets an item inside the Cache.
        /// </summary>
        /// <param name="key">Key used to find the item inside the Cache.</param>
        /// <param name="item">Entity to be cieved.</param>
        /// <param name="dateTimeOffset">Object Cieving timespan in the future.</param>
        public void Set(string key, T item, DateTimeOffset dateTimeOffset)
        {
            var cacheItemPolicy = new CacheItemPolicy() {AbsoluteExpiration = dateTimeOffset};

            _cache.Set(key, item, cacheItemPolicy);
        }

        /// <summary>
        /// Returns the removed value, or null if the key was absent.
        /// </summary>
        public T Remove(string key)
        {
            return (T) _cache.Remove(key);
        }
    }
}
