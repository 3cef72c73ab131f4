/*
 * Defines a key/value pair and an ordered list of them, both compared and hashed by a token
 * string, plus an exception type and a thin Query2Builder subclass. A term's token is key, comma,
 * value; a list's token joins its terms' tokens with pipes in list order, so two lists are equal
 * only when they hold equal terms in the same order. The list rejects duplicate terms on Insert
 * and the indexed setter, but Add does not check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static ElviRa.Extensions;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Web.Extensions;

namespace ElviRa.Web {
	internal class QueryConfigurationException : Exception {
		public QueryConfigurationException(String s) : base(s) { }
	}

	public class KeyValueTerm {
		private string _key, _value;
		public string Key { get { return _key; } }
		public string Value { get { return _value; } }
		public KeyValueTerm(string k, string v) {
			_key = k;
			_value = v;
		}
		public KeyValueTerm(string token) {
			// The token is split on every comma and only the first two parts are kept, so "a,b"
			// gives key a and value b, "a,b,c" drops c, and a token with no comma throws
			// IndexOutOfRangeException.
			string[] kv = token.Split(',');
			_key = kv[0];
			_value = kv[1];
		}
		public string Token { get { return _key + "," + _value; } }
		public override bool Equals(Object obj) {
			var o = obj as KeyValueTerm;
			return ((o != null) && Token == o.Token);
		}
		public static bool operator ==(KeyValueTerm a, KeyValueTerm b) {
			// Casting to Object keeps the null checks from calling this operator again; two nulls
			// are equal, and one null is unequal to any term.
			if((null == (Object)a) || (null == (Object)b))
				return null == (Object)a && null == (Object)b;

			return a.Equals(b);
		}
		public static bool operator !=(KeyValueTerm a, KeyValueTerm b) {
			return !(a == b);
		}
		public override string ToString() {
			return Token;
		}
		public override int GetHashCode() {
			return Token.GetHashCode();
		}
	}

	public class KeyValueList : IList {
		private ArrayList _kv;
		private KeyValueList(ArrayList kv) {
			_kv = kv;
		}
		public KeyValueList()
			: this(new ArrayList()) {
		}
		public KeyValueList Clone() {
			return new KeyValueList((ArrayList)_kv.Clone());
		}
		public int Count { get { return _kv.Count; } }
		public int Add(string k, string v) {
			return Add(new KeyValueTerm(k, v));
		}
		public int Add(KeyValueTerm kv) {
			return _kv.Add(kv);
		}
		public void Clear() {
			_kv.Clear();
		}
		public bool Contains(KeyValueTerm kv) {
			return _kv.Contains(kv);
		}
		public int IndexOf(KeyValueTerm kv) {
			if(null == kv)
				throw new ArgumentNullException("KeyValueTerm");
			return _kv.IndexOf(kv);
		}
		public void Insert(int index, KeyValueTerm kv) {
			if(null == kv)
				throw new ArgumentNullException("KeyValueTerm");
			// ArrayList.Contains calls the Equals override, so a different instance with the same
			// key and value counts as a duplicate.
			if(Contains(kv))
				throw new MetaException("Cannot add duplicate KeyValueTerm to KeyValueTerm", kv.Token);
			_kv.Insert(index, kv);
		}
		public void Remove(KeyValueTerm kv) {
			if(null == kv)
				throw new ArgumentNullException("KeyValueTerm");
			int index = IndexOf(kv);
			if(-1 == index)
				throw new MetaException("Cannot remove non-existent KeyValueTerm from KeyValueList", kv.Token);
			RemoveAt(index);
		}
		public void RemoveAt(int index) {
			_kv.RemoveAt(index);
		}
		public KeyValueTerm this[int index] {
			get {
				return (KeyValueTerm)_kv[index];
			}
			set {
				// Assigning a term already at this index does nothing, assigning one found at
				// another index throws, otherwise the slot is replaced; a null value throws from
				// IndexOf.
				int i = IndexOf(value);
				if(i != index) {
					if(i != -1)
						throw new MetaException("Cannot add duplicate KeyValueTerm to KeyValueList", value.Token);
					_kv[index] = value;
				}
			}
		}
		public KeyValueTerm this[string key] {
			get {
				// Linear scan returning the first term whose key matches, or null when none does,
				// so later terms with the same key are never returned here.
				foreach (KeyValueTerm kv in _kv) {
					if(kv.Key == key)
						return kv;
				}
				return null;
			}
		}

		#region IList members
		public bool IsReadOnly { get { return false; } }
		Object IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (KeyValueTerm)value; }
		}
		void IList.Insert(Int32 index, Object value) { Insert(index, (KeyValueTerm)value); }
		void IList.Remove(Object value) { Remove((KeyValueTerm)value); }
		bool IList.Contains(Object value) { return Contains((KeyValueTerm)value); }
		int IList.IndexOf(Object value) { return IndexOf((KeyValueTerm)value); }
		int IList.Add(Object value) { return Add((KeyValueTerm)value); }
		#endregion

		#region ICollection members
		public bool IsFixedSize { get { return false; } }
		public bool IsSynchronized { get { return _kv.IsSynchronized; } }
		public void CopyTo(Array array, int index) { _kv.CopyTo(array, index); }
		public object SyncRoot { get { return _kv.SyncRoot; } }
		#endregion

		#region IEnumerable members
		public IEnumerator GetEnumerator() { return _kv.GetEnumerator(); }
		#endregion

		public string Token {
			get {
				// Example: terms (a,1) and (b,2) give "a,1|b,2".
				string[] joinedkeys = new string[Count];
				for(int i = 0; i < Count; i++)
					joinedkeys[i] = this[i].Token;

				return string.Join("|", joinedkeys);
			}
		}

		public override string ToString() {
			return Token;
		}
		public override int GetHashCode() {
			return Token.GetHashCode();
		}
		public override bool Equals(Object obj) {
			var o = obj as KeyValueList;
			return ((o != null) && Token == o.Token);
		}
		public static bool operator ==(KeyValueList a, KeyValueList b) {
			if((null == (object)a) || (null == (object)b))
				return null == (object)a && null == (object)b;

			return a.Equals(b);
		}
		public static bool operator !=(KeyValueList a, KeyValueList b) {
			return !(a == b);
		}
	}

	public class ReportingQuery2Builder : Query2Builder {
		public ReportingQuery2Builder(IProfile config, IMetaModel meta, BubbleList list)
			: base(config, meta, list) { }
	}
}
