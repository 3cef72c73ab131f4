/*
 * Reads from string-keyed dictionaries, falling back to a default instead of throwing on a missing
 * key. The overloads over IDictionary<string, object> also require the stored value to be a T, so
 * a value of another type counts as missing. GetValueOrCreate stores a new TValue on a miss and
 * returns that same instance.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Extensions
{
	public static class DictionaryExtensions
    {
		public static T GetValueOrDefault<T>(this IDictionary<string, T> dictionary, string key, T defaultValue) {
			T value;
			// A null dictionary also yields defaultValue.
			return dictionary != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static T GetValueOrDefault<T>(this IDictionary<string, T> dictionary, string key) {
			return dictionary.GetValueOrDefault(key, default(T));
		}

		public static T GetValueOrDefault<T>(this IDictionary<string, object> dictionary, string key, T defaultValue) {
			object value;
			// A stored null fails the is T test, so defaultValue comes back even for a reference
			// type T.
			return dictionary != null && dictionary.TryGetValue(key, out value) && value is T ? (T) value : defaultValue;
		}

		public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value) {
			object tmp;
			if (dictionary.TryGetValue(key, out tmp) && tmp is T)
			{
				value = (T)tmp;
				return true;
			}
			value = default(T);
			return false;
		}

		public static TValue GetValueOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key) where TValue : new() {
			TValue value;
			if (dict.TryGetValue(key, out value)) return value;
			value = new TValue();
			dict.Add(key, value);
			return value;
		}
	}
}
