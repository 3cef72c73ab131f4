/*
 * Dictionary whose IMap indexer returns the default value for a missing key instead of throwing.
 */
namespace System.Collections.Generic {
    public class Map<K, V> : Dictionary<K, V>, IMap<K, V> {
        V IMap<K, V>.this[K key] {
            get {
                this.TryGetValue(key, out var v);
                return v;
            }
        }
    }
}
