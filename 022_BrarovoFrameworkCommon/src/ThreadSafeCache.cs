using System;
using System.Collections.Concurrent;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// A cache that makes each value once, by the factory, on the first read of its key; safe for
    /// concurrent readers.
    /// </summary>
    public class ThreadSafeCache<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, Lazy<TValue>> values = new ConcurrentDictionary<TKey, Lazy<TValue>>();
        private readonly Func<TKey, TValue> factory;

        public ThreadSafeCache(Func<TKey, TValue> factory)
        {
            this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public TValue this[TKey key] => values.GetOrAdd(key, k => new Lazy<TValue>(() => factory(k))).Value;
    }
}
