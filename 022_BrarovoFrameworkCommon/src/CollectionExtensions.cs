using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brarovo.Framework.Common
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// The items joined by ", " for logs ("null" for a null item, empty for a null sequence).
        /// </summary>
        public static string AsString<T>(this IEnumerable<T> items)
        {
            return items == null ? string.Empty : string.Join(", ", items.Select(i => i == null ? "null" : i.ToString()));
        }

        /// <summary>
        /// The value under the key; a missing one is made by the factory and stored first.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> factory)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = factory(key);
                dictionary.Add(key, value);
            }
            return value;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// Adds each pair; a key already present throws, as <see cref="IDictionary{TKey,TValue}.Add"/> does.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (var pair in pairs)
                dictionary.Add(pair.Key, pair.Value);
        }

        public static void AddIfNotNull<T>(this ICollection<T> collection, T item) where T : class
        {
            if (item != null)
                collection.Add(item);
        }

        /// <summary>
        /// Like TakeWhile, but also yields the first item that fails the predicate.
        /// </summary>
        public static IEnumerable<T> TakeWhileInclusive<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                yield return item;
                if (!predicate(item))
                    yield break;
            }
        }

        public static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        public static IReadOnlyCollection<T> AsReadOnly<T>(this IList<T> items)
        {
            return new ReadOnlyCollection<T>(items);
        }

        public static bool IsNullOrEmpty<T>(this ICollection<T> items)
        {
            return items == null || items.Count == 0;
        }

        public static HashSet<T> ToHashSetOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null ? new HashSet<T>() : new HashSet<T>(items);
        }

        /// <summary>
        /// The items as a set, or null when there are none.
        /// </summary>
        public static HashSet<T> ToHashSetOrNull<T>(this IEnumerable<T> items)
        {
            var set = items.ToHashSetOrEmpty();
            return set.Count == 0 ? null : set;
        }
    }
}
