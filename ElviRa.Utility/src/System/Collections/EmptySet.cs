/*
 * Provides shared, read-only empty collections (a set, a non-generic and a generic dictionary, an
 * enumerator and an enumerable) plus equality helpers for byte arrays and sequences. Each empty
 * type exposes a static Default instance, and because none of them holds state, one instance can
 * be handed to every caller. Read operations report emptiness and the mutators throw
 * NotSupportedException. EmptySet and EmptyEnumerable hand out EmptyEnumerator<T>.Default, so
 * enumerating either ends on the first MoveNext.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Collections
{
    public class EmptySet<T> : ISet<T>
    {
        /// <summary>
        /// Single shared instance; the private constructor below means no other instance can be
        /// created.
        /// </summary>
        public static readonly EmptySet<T> Default = new EmptySet<T>();
        private const string ReadonlyMessage = "EmptySet is read-only";

        private EmptySet()
        {
        }

        public IEnumerator<T> GetEnumerator()
        {
            return EmptyEnumerator<T>.Default;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return EmptyEnumerator<T>.Default;
        }

        /// <summary>
        /// Mutators throw rather than ignore the call, so code that assumes an item was added fails
        /// at once instead of reading an unchanged empty set later.
        /// </summary>
        public void Add(T item)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public void UnionWith(IEnumerable<T> other)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public void IntersectWith(IEnumerable<T> other)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public void ExceptWith(IEnumerable<T> other)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        /// <summary>
        /// The set predicates follow from the set having no elements: it is a subset of any
        /// sequence, even an empty one.
        /// </summary>
        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return true;
        }

        /// <summary>
        /// A superset only of an empty sequence; Any() stops after the first element, so long or
        /// lazy sequences are not enumerated in full.
        /// </summary>
        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return !other.Any();
        }

        /// <summary>
        /// A proper superset would need at least one element that other lacks, which an empty set
        /// can never have.
        /// </summary>
        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return false;
        }

        /// <summary>
        /// A proper subset of any sequence with at least one element: {1} gives true, an empty
        /// sequence gives false.
        /// </summary>
        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return other.Any();
        }

        /// <summary>
        /// No element exists to share, so the answer is false whatever other holds.
        /// </summary>
        public bool Overlaps(IEnumerable<T> other)
        {
            return false;
        }

        /// <summary>
        /// Equal exactly when other yields no element.
        /// </summary>
        public bool SetEquals(IEnumerable<T> other)
        {
            return !other.Any();
        }

        /// <summary>
        /// ISet&lt;T&gt; declares its own bool Add alongside ICollection&lt;T&gt;.Add; both are
        /// implemented and both throw.
        /// </summary>
        bool ISet<T>.Add(T item)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public void Clear()
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public bool Contains(T item)
        {
            return false;
        }

        /// <summary>
        /// Nothing to copy, so the array is left untouched and the arguments are not checked.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        public int Count => 0;

        public bool IsReadOnly => true;
    }

    public static class Compare
    {
        /// <summary>
        /// Compares lengths first, then pins both arrays with fixed so the loop can index raw
        /// pointers while the arrays cannot move, returning false at the first differing byte. Two
        /// empty arrays compare equal.
        /// </summary>
        public static unsafe bool Equal(byte[] a1, byte[] a2)
        {
            if (a1.Length != a2.Length) return false;
            fixed (byte* p1 = a1, p2 = a2)
            {
                for (var i = 0; i < a1.Length; i++)
                {
                    if (p1[i] != p2[i]) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Two nulls are equal and a null against a non-null is not; otherwise elements are
        /// compared in order by SequenceEqual, using default equality when comparer is null. For
        /// example [1,2] against [2,1] gives false.
        /// </summary>
        public static bool Equal<T>(IEnumerable<T> a, IEnumerable<T> b, IEqualityComparer<T> comparer = null)
        {
            return a == null || b == null ? a == b : a.SequenceEqual(b, comparer);
        }

        /// <summary>
        /// Same rules for non-generic sequences; Cast&lt;object&gt; boxes value-type elements so
        /// the object comparer can be applied to them.
        /// </summary>
        public static bool Equal(IEnumerable a, IEnumerable b, IEqualityComparer<object> comparer = null)
        {
            return a == null || b == null ? a == b : a.Cast<object>().SequenceEqual(b.Cast<object>(), comparer);
        }
    }

    /// <summary>
    /// Acts as its own enumerator and as its own Keys and Values collections; since it never yields
    /// an entry, one shared instance has no per-enumeration position to keep.
    /// </summary>
    public class EmptyDictionary : IDictionary, IDictionaryEnumerator
    {
        public static readonly IDictionary Default = new EmptyDictionary();
        private const string ReadonlyMessage = "EmptyDictionary is read-only";

        public bool Contains(object key)
        {
            return false;
        }

        void IDictionary.Add(object key, object value)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        void IDictionary.Clear()
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return this;
        }

        void IDictionary.Remove(object key)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        /// <summary>
        /// Reading any key yields null, whereas writing throws.
        /// </summary>
        public object this[object key]
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException(ReadonlyMessage);
            }
        }

        public ICollection Keys => this;

        public ICollection Values => this;

        public bool IsReadOnly => true;

        public bool IsFixedSize => true;

        public void CopyTo(Array array, int index)
        {
        }

        public int Count => 0;

        public object SyncRoot => this;

        public bool IsSynchronized => true;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        void IEnumerator.Reset()
        {
        }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext()
        {
            return false;
        }

        object IDictionaryEnumerator.Key => null;

        object IDictionaryEnumerator.Value => null;

        /// <summary>
        /// Returns a default entry whose Key and Value are both null.
        /// </summary>
        DictionaryEntry IDictionaryEnumerator.Entry => new DictionaryEntry();
    }

    /// <summary>
    /// Generic counterpart; unlike the non-generic class, its indexer throws for every key instead
    /// of returning a value.
    /// </summary>
    public class EmptyDictionary<K, V> : EmptyCollection<KeyValuePair<K, V>>, IDictionary<K, V>
    {
        public static readonly IDictionary<K, V> Default = new EmptyDictionary<K, V>();
        private const string ReadonlyMessage = "EmptyDictionary<K,V> is read-only";

        public bool ContainsKey(K key)
        {
            return false;
        }

        void IDictionary<K, V>.Add(K key, V value)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        bool IDictionary<K, V>.Remove(K key)
        {
            throw new NotSupportedException(ReadonlyMessage);
        }

        /// <summary>
        /// Follows the TryGetValue pattern: value becomes default(V) and the result is false for
        /// any key.
        /// </summary>
        public bool TryGetValue(K key, out V value)
        {
            value = default(V);
            return false;
        }

        V IDictionary<K, V>.this[K key]
        {
            get {
                throw new KeyNotFoundException(key.ToString());
            }
            set
            {
                throw new NotSupportedException(ReadonlyMessage);
            }
        }

        public ICollection<K> Keys => EmptyCollection<K>.Default;

        public ICollection<V> Values => EmptyCollection<V>.Default;
    }

    /// <summary>
    /// Stateless enumerator that never advances past its start, so Reset and Dispose have nothing
    /// to do.
    /// </summary>
    public class EmptyEnumerator<T> : IEnumerator<T>
    {
        public static readonly IEnumerator<T> Default = new EmptyEnumerator<T>();

        public void Dispose()
        {
        }

        public void Reset()
        {
        }

        public bool MoveNext()
        {
            return false;
        }

        /// <summary>
        /// Forwards to the generic Current, so both throw InvalidOperationException.
        /// </summary>
        object IEnumerator.Current => Current;

        public T Current => throw new InvalidOperationException("No current item");
    }

    /// <summary>
    /// Enumerable whose every enumerator is the shared EmptyEnumerator&lt;T&gt;.Default.
    /// </summary>
    public class EmptyEnumerable<T> : IEnumerable<T>
    {
        public static readonly IEnumerable<T> Default = new EmptyEnumerable<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return EmptyEnumerator<T>.Default;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
