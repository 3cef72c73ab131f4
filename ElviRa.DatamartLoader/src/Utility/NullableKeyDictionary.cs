/*
 * Dictionary that also accepts a null key, which Dictionary<K,V> rejects. Entries with non-null
 * keys live in an inner Dictionary, while the null key's value is kept in a separate field guarded
 * by a flag. Each keyed member first checks whether the key is null and then uses either the
 * flag-and-field pair or the inner dictionary; Count, copying and enumeration combine both. For a
 * value-type K the null test is always false, so everything goes to the inner dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Utility {
    public class NullableKeyDictionary<K,V> : IDictionary<K, V> {
        private readonly IDictionary<K, V> _innerDictionary = new Dictionary<K, V>();

        /// <summary>
        /// Meaningful only while _hasValueAtNull is true; Remove and Clear reset the flag without
        /// clearing this field.
        /// </summary>
        private V _valueAtNull;
        private bool _hasValueAtNull;

        void ICollection<KeyValuePair<K,V>>.Add(KeyValuePair<K, V> item) {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Like Dictionary.Add, a second null key throws ArgumentException instead of overwriting;
        /// the indexer setter replaces it.
        /// </summary>
        public void Add(K key, V value) {
            if(key == null) {
                if(_hasValueAtNull) {
                    throw new System.ArgumentException("Dictionary already contains a null key");
                }
                _valueAtNull = value;
                _hasValueAtNull = true;
            } else {
                _innerDictionary.Add(key, value);
            }
        }

        public void Clear() {
            _hasValueAtNull = false;
            _innerDictionary.Clear();
        }

        /// <summary>
        /// Only the key is checked, so a pair with a matching key but a different value still
        /// counts as contained.
        /// </summary>
        bool ICollection<KeyValuePair<K,V>>.Contains(KeyValuePair<K, V> item) {
            return ContainsKey(item.Key);
        }

        public bool ContainsKey(K key) {
            return (key == null) ? _hasValueAtNull : _innerDictionary.ContainsKey(key);
        }

        /// <summary>
        /// The null entry goes first at arrayIndex and the inner pairs follow it, matching
        /// enumeration order.
        /// </summary>
        void ICollection<KeyValuePair<K,V>>.CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) {
            if(_hasValueAtNull) {
                array[arrayIndex] = new KeyValuePair<K, V>(default(K), _valueAtNull);
            }
            _innerDictionary.CopyTo(array, arrayIndex + (_hasValueAtNull ? 1 : 0));
        }

        bool ICollection<KeyValuePair<K,V>>.Remove(KeyValuePair<K, V> item) {
            return Remove(item.Key);
        }

        public bool Remove(K key) {
            if(key == null) {
                if(!_hasValueAtNull) {
                    return false;
                }
                _hasValueAtNull = false;
                return true;
            }
            return _innerDictionary.Remove(key);
        }

        public int Count {
            get { return _innerDictionary.Count + (_hasValueAtNull ? 1 : 0); }
        }

        bool ICollection<KeyValuePair<K,V>>.IsReadOnly {
            get { return _innerDictionary.IsReadOnly; }
        }

        public bool TryGetValue(K key, out V value) {
            if(key == null) {
                value = _hasValueAtNull ? _valueAtNull : default(V);
                return _hasValueAtNull;
            }
            return _innerDictionary.TryGetValue(key, out value);
        }

        V IDictionary<K,V>.this[K key] {
            get {
                if(key == null) {
                    if(!_hasValueAtNull) {
                        throw new System.Collections.Generic.KeyNotFoundException();
                    }
                    return _valueAtNull;
                }
                return _innerDictionary[key];
            }
            set {
                if (key == null) {
                    _valueAtNull = value;
                    _hasValueAtNull = true;
                } else {
                    _innerDictionary[key] = value;
                }
            }
        }

        /// <summary>
        /// With a null entry present, this returns a new list, so later changes to the dictionary
        /// do not show in it. That list puts the null key last, while enumeration yields the null
        /// entry first.
        /// </summary>
        ICollection<K> IDictionary<K, V>.Keys {
            get {
                if(!_hasValueAtNull){ 
                    return _innerDictionary.Keys;
                }
                return new List<K>(_innerDictionary.Keys) { default(K) };
            }
        }

        ICollection<V> IDictionary<K,V>.Values {
            get {
                if(!_hasValueAtNull){ 
                    return _innerDictionary.Values;
                }
                return new List<V>(_innerDictionary.Values) { _valueAtNull };
            }
        }

        IEnumerator<KeyValuePair<K, V>> IEnumerable<KeyValuePair<K, V>>.GetEnumerator() {
            return _GetEnumerable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return _GetEnumerable().GetEnumerator();
        }

        private IEnumerable<KeyValuePair<K, V>> _GetEnumerable() {
            if(_hasValueAtNull) {
                yield return new KeyValuePair<K, V>(default(K), _valueAtNull);
            }
            foreach(var pair in _innerDictionary) {
                yield return pair;
            }
        }
    }
}
