/*
 * Builds a KeyedCollection from a sequence with a caller-supplied key selector, which gives keyed
 * lookup while keeping insertion order. IndexedBy creates the collection and fills it through the
 * collection-initializer Add overload that takes a sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

// nonstandard extension methods on IEnumerable
namespace ElviRa.Web.Util
{
    public static class Indexed
    {
        public static Collection<T, K> IndexedBy<T, K>(this IEnumerable<T> items, System.Func<T, K> getKey)
        {
            // The initializer calls Add(IEnumerable<T>), which adds items one by one, so a
            // duplicate key makes the base Add throw.
            return new Collection<T, K>(getKey) { items };
        }

        public class Collection<T, K> : KeyedCollection<K, T>
        {
            private readonly System.Func<T, K> _getKey;

            public Collection(System.Func<T, K> getKey)
            {
                _getKey = getKey;
            }

            protected override K GetKeyForItem(T item)
            {
                return _getKey(item);
            }

            public void Add(IEnumerable<T> items)
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }

            public bool TryGetValue(K key, out T item)
            {
                var dict = Dictionary;
                // The base class builds its lookup dictionary lazily, so it can be null, for
                // example while the collection is empty. In that case the items are scanned with
                // the same key comparer.
                if (dict != null) return dict.TryGetValue(key, out item);

                foreach (var i in Items)
                {
                    if (Comparer.Equals(GetKeyForItem(i), key))
                    {
                        item = i;
                        return true;
                    }
                }
                item = default(T);
                return false;
            }
        }
    }
}
