/*
 * Small sequence helpers: removing duplicates by a derived key, wrapping sequences as data
 * readers, a null-safe emptiness check, per-item actions and membership tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Morpheus.Utility {
    public static class EnumerableExtensions {
        /// <summary>
        /// Elements whose keys compare equal under EqualityComparer&lt;K&gt;.Default count as
        /// duplicates. getKey runs on every hash and comparison, so it should be cheap and return
        /// the same key each time.
        /// </summary>
        public static IEnumerable<T> DistinctOn<T, K>(this IEnumerable<T> values, Func<T, K> getKey) {
            return values.Distinct(new EqualityComparer<T, K>(getKey));
        }

        private class EqualityComparer<T, K> : IEqualityComparer<T> {
            private static readonly IEqualityComparer<K> KeyComparer = System.Collections.Generic.EqualityComparer<K>.Default;
            private readonly Func<T, K> _getKey;

            public EqualityComparer(Func<T, K> getKey) {
                _getKey = getKey;
            }

            public bool Equals(T x, T y) {
                return KeyComparer.Equals(_getKey(x), _getKey(y));
            }

            public int GetHashCode(T t) {
                return KeyComparer.GetHashCode(_getKey(t));
            }
        }

        public static EnumerableDataReader<T> AsDataReader<T>(this IEnumerable<T> data) {
            return new EnumerableDataReader<T>(data);
        }

        /// <summary>
        /// For a sequence typed as IEnumerable&lt;PropertyBag&gt;, C# overload resolution picks
        /// this non-generic overload over the generic one.
        /// </summary>
        public static PropertiesDataReader AsDataReader(this IEnumerable<PropertyBag> data) {
            return new PropertiesDataReader(data);
        }

        /// <summary>
        /// True only for a non-null sequence with at least one element; Any may start enumerating
        /// the sequence.
        /// </summary>
        public static bool HasValue<T>(this IEnumerable<T> seq) {
            return seq != null && seq.Any();
        }

        public static void Each<T>(this IEnumerable<T> items, Action<T> action) {
            foreach(var item in items) {
                action(item);
            }
        }

        public static bool IsIn<T>(this T value, IEnumerable<T> source) {
            return source.Contains(value);
        }
    }
}
