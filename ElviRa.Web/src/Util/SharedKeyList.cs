using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Web.Util {

	/// <summary>A distributed object's explicit primary keys, presumed to be unique within it's own type.</summary>
	public class SharedKeyList : IEnumerable {

		/// <summary>
		/// A closed list rejects every Add. Only Empty is closed, so the shared zero-length
		/// instance cannot be changed.
		/// </summary>
		private bool _closed;
		private List<SharedKey> _keys = new List<SharedKey>();

		/// <summary>Zero-length instance</summary>
		public static SharedKeyList Empty = new SharedKeyList();

		private SharedKeyList() {
			_closed = true;
		}

		/// <summary>
		/// The given list is used directly, not copied, so callers must pass a list nobody else
		/// holds.
		/// </summary>
		private SharedKeyList(List<SharedKey> keys) {
			_keys = keys;
		}

		private SharedKeyList(string token) {
			// No trimming or filtering is done, so "a, b" gives the keys "a" and " b", and an
			// empty token gives one key with an empty name, never an empty list.
			var tokens = token.Split(',');
			foreach (string tok in tokens) {
				Add(SharedKey.FromToken(tok));
			}
		}

		/// <summary>Add a key</summary>
		/// <param name="key">the key</param>
		public void Add(SharedKey key) {
			CheckClosed();
			_keys.Add(key);
		}

		/// <summary>Add keys from another list</summary>
		/// <param name="list">The list to be added</param>
		public void Add(SharedKeyList list) {
			CheckClosed();
			// Adding a list to itself would loop forever, because Count grows on each pass.
			for (int i = 0; i < list.Count; i++)
				Add(list[i]);
		}

		/// <summary>The count, or number of keys</summary>
		public int Count {
			get { return _keys.Count; }
		}

		/// <summary>Keys accessed by 0-based index</summary>
		public SharedKey this[int index] {
			get { return _keys[index]; }
		}

		/// <summary>Keys accessed by name</summary>
		public SharedKey this[string name] {
			get {
				int match = IndexOf(name);
				// With duplicate names, the first match wins.
				return match != -1 ? this[match] : null;
			}
		}

		/// <summary>Retrieve the index of the specified key</summary>
		/// <param name="key">The key to lookup</param>
		/// <returns>The 0-based index, or -1 if not found.</returns>
		public int IndexOf(SharedKey key) {
			return _keys.IndexOf(key);
		}

		/// <summary>Retrieve the index of the specified key</summary>
		/// <param name="name">The name of the key to lookup</param>
		/// <returns>The 0-based index, or -1 if not found.</returns>
		public int IndexOf(string name) {
			for (int i = 0; i < Count; i++)
				if (_keys[i].Name == name)
					return i;
			return -1;
		}

		/// <summary>Does the collection contain the specified key?</summary>
		/// <param name="key">SharedKey to test.</param>
		/// <returns>True if <paramref name="key"/> exists within this collection.</returns>
		public bool Contains(SharedKey key) {
			return IndexOf(key) >= 0;
		}

		/// <summary>Does the collection contain the key with the specified name?</summary>
		/// <param name="name">String name to test.</param>
		/// <returns>True if a key with the specified <paramref name="name"/> exists in this collection.</returns>
		public bool Contains(string name) {
			return IndexOf(name) >= 0;
		}

		private void CheckClosed() {
			if (_closed)
				throw new ApplicationException("This collection is closed");
		}

		/// <summary>Parses a string, assuming it is the <see cref="Token"/> of another SharedKeyList</summary>
		/// <param name="token">The token</param>
		/// <returns>A SharedKeyList instance corresponding to the specified token.</returns>
		public static SharedKeyList FromToken(string token) {
			return new SharedKeyList(token);
		}

		/// <summary>Duplicate this list as a new, non-closed list, containing the same keys the original contains</summary>
		/// <returns>A non-closed list with the same keys this object contains.</returns>
		public SharedKeyList Clone() {
			// Cloning Empty gives a fresh open list, which is the way to get a modifiable empty
			// list.
			return new SharedKeyList(new List<SharedKey>(_keys));
		}

		/// <summary>Retrieve the string token of this instance.</summary>
		public string Token {
			get {
				// The keys are joined with commas and no escaping, so a key name containing a
				// comma does not round-trip through FromToken.
				var s = new string[Count];
				for (int i = 0; i < Count; i++)
					s[i] = this[i].Token;
				return string.Join(",", s);
			}
		}

		/// <summary>Friendly ToString override.</summary>
		/// <returns>The string token</returns>
		public override string ToString() {
			return Token;
		}

		/// <summary>Compute hashcodes based on the string token</summary>
		/// <returns>Hash code of the string token.</returns>
		public override int GetHashCode() {
			// Equality and hashing both go through Token, so two lists with the same keys in the
			// same order are equal, while the same keys in a different order are not.
			return Token.GetHashCode();
		}

		/// <summary>Test equality by comparing request string tokens</summary>
		/// <param name="obj">This object or another SharedKeyList to test for equality</param>
		/// <returns>True if this object and the other are equal</returns>
		public override bool Equals(object obj) {
			var that = obj as SharedKeyList;
			return that != null && Token == that.Token;
		}

		/// <summary>Compare for two objects for equality based on their <see cref="Token"/> values.</summary>
		/// <param name="a">Left operand</param>
		/// <param name="b">Right operand</param>
		/// <returns>True if the <see cref="Token"/> strings of the two operands are equal, false otherwise.</returns>
		public static bool operator ==(SharedKeyList a, SharedKeyList b) {
			// Two null references compare equal, and null compared with an instance is unequal,
			// without calling Equals.
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, null) && ReferenceEquals(b, null);
			return a.Equals(b);
		}

		/// <summary>Test for two objects for inequality based on their <see cref="Token"/>s.</summary>
		/// <param name="a">Left operand.</param>
		/// <param name="b">Right operand.</param>
		/// <returns>True if the <see cref="Token"/> strings of the two operands are not equal, false otherwise.</returns>
		public static bool operator !=(SharedKeyList a, SharedKeyList b) {
			return !(a == b);
		}

		public IEnumerator GetEnumerator() {
			return _keys.GetEnumerator();
		}

	}
}
