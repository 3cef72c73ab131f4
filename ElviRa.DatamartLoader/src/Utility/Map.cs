/*
 * Wraps a dictionary from keys of type T to integer IDs. It adds a duplicate-key error message and
 * a lookup that returns null for missing keys instead of throwing. NameIDMap is the string form
 * that ignores case.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Utility {
    public class Map<T> : IEnumerable<KeyValuePair<T, int>> {
        private readonly IDictionary<T, int> _existingObjects;

        public Map(IEqualityComparer<T> comparer) {
            _existingObjects = new Dictionary<T, int>(comparer);
        }

        public Map() {
            _existingObjects = new Dictionary<T, int>();
        }

        public int Count {
            get { return _existingObjects.Count; }
        }

        /// <summary>
        /// A null name also lands in this catch, because ArgumentNullException derives from
        /// ArgumentException, so it is reported as a duplicate too.
        /// </summary>
        public void Add(T name, int id) {
            try {
                _existingObjects.Add(name, id);
            } catch(ArgumentException ex) {
                throw new Exception(name + " is a duplicate", ex);
            }
        }

        public void Remove(T name) {
            _existingObjects.Remove(name);
        }

        public int? this[T name] {
            get {
                int value;
                if(_existingObjects.TryGetValue(name, out value)) {
                    return value;
                }
                return null;
            }
        }

        public ICollection<T> Keys {
            get { return _existingObjects.Keys; }
        }

        public IEnumerator<KeyValuePair<T, int>> GetEnumerator() {
            return _existingObjects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    public class NameIDMap : Map<string> {
        /// <summary>
        /// Keys compare with InvariantCultureIgnoreCase, so adding "Alpha" and then "ALPHA" makes
        /// the second Add throw.
        /// </summary>
        public NameIDMap() : base(StringComparer.InvariantCultureIgnoreCase){ }
    }
}
