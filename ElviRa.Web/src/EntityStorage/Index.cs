using System.Collections.Generic;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// A collection of entities looked up by a key read from each entity. The indexer gives null
	/// for an unknown key.
	/// </summary>
	public interface Index<TValue, TKey> : IEnumerable<TValue> {
		TValue this[TKey key] { get; }
		bool Contains(TKey key);
		int Count { get; }
		void Add(TValue value);
		bool Remove(TValue value);
	}
}
