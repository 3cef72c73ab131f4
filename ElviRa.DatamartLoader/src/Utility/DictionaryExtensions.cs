/*
 * Turns a dictionary into a lookup function that rethrows a missing key as KeyNotFoundException
 * with the key in its message, keeping the original as inner exception.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Utility {
    public static class DictionaryExtensions {
        public static Func<K, V> MappingFunction<K,V>(this IDictionary<K, V> dictionary) {
            return key => {
                try {
                    return dictionary[key];
                } catch(KeyNotFoundException ex) {
                    throw new KeyNotFoundException("key=" + key, ex);
                }
            };
        }
    }
}
