/*
 * Wraps one item with the per-type property table of PropertyGetter<T>: Count, GetName and
 * GetValue go straight to that table and read the item live. The dictionary view is built from
 * those three on first use and then cached, so it is a snapshot: its setter, Add, Remove and Clear
 * change only the cache, never the item or what GetValue returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Morpheus.Utility
{
	/// <summary>
	/// An object's public properties, by index (through PropertyGetter&lt;T&gt;, in name order) and
	/// as a name-to-value dictionary. Values are read from the item when asked for, so one built from
	/// default(T) still gives the names.
	/// </summary>
	public class Properties<T> : Properties, IDictionary<string, object>
	{
		private readonly T _item;
		/// <summary>
		/// Null until a dictionary member is first used.
		/// </summary>
		private Dictionary<string, object> _values;

		public Properties(T item)
		{
			_item = item;
		}

		public int Count
		{
			get { return PropertyGetter<T>.Count; }
		}

		public string GetName(int index)
		{
			return PropertyGetter<T>.GetName(index);
		}

		public object GetValue(int index)
		{
			return PropertyGetter<T>.GetValue(_item, index);
		}

		private IDictionary<string, object> Values
		{
			// Maps each index 0..Count-1 to its name and current value, e.g. a T with properties A
			// and B gives {A: item.A, B: item.B}.
			get { return _values ?? (_values = Enumerable.Range(0, Count).ToDictionary(GetName, GetValue)); }
		}

		public object this[string key]
		{
			get { return Values[key]; }
			set { Values[key] = value; }
		}

		public ICollection<string> Keys { get { return Values.Keys; } }
		ICollection<object> IDictionary<string, object>.Values { get { return Values.Values; } }
		/// <summary>
		/// Counts the cached entries, which can differ from the public Count once keys are added or
		/// removed.
		/// </summary>
		int ICollection<KeyValuePair<string, object>>.Count { get { return Values.Count; } }
		public bool IsReadOnly { get { return false; } }
		public bool ContainsKey(string key) { return Values.ContainsKey(key); }
		public bool TryGetValue(string key, out object value) { return Values.TryGetValue(key, out value); }
		public void Add(string key, object value) { Values.Add(key, value); }
		public bool Remove(string key) { return Values.Remove(key); }
		public void Add(KeyValuePair<string, object> item) { Values.Add(item); }
		public bool Remove(KeyValuePair<string, object> item) { return Values.Remove(item); }
		public bool Contains(KeyValuePair<string, object> item) { return Values.Contains(item); }
		public void Clear() { Values.Clear(); }
		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { Values.CopyTo(array, arrayIndex); }
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
