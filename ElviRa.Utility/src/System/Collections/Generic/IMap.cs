/*
 * Declares a read-only indexer from K to V, visible wherever System.Collections.Generic is
 * imported.
 */
namespace System.Collections.Generic {
    public interface IMap<K, V> {
        V this[K key] { get; }
    }
}
