/*
 * Read-only collection that never holds items, with a shared Default instance. Queries report no
 * items, and Add, Remove and Clear throw NotSupportedException.
 */
using System.Collections.Generic;

namespace System.Collections {
    public class EmptyCollection<T> : EmptyEnumerable<T>, ICollection<T> {
        public static readonly ICollection<T> Default = new EmptyCollection<T>();
        private const string ReadOnlyMessage = "EmptyCollection is read-only";

        public void Add(T item) {
            throw new NotSupportedException(ReadOnlyMessage);
        }

        public bool Remove(T item) {
            throw new NotSupportedException(ReadOnlyMessage);
        }

        public void Clear() {
            throw new NotSupportedException(ReadOnlyMessage);
        }

        public bool Contains(T item) {
            return false;
        }

        /// <summary>
        /// Leaves the array untouched, since there are no items to copy.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex) {
            //do nothing
        }

        public int Count {
            get { return 0; }
        }

        public bool IsReadOnly {
            get { return true; }
        }
    }
}
