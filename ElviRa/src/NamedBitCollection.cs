/*
 * Holds a list of NamedBit entries and caches their OR-ed Mask, so reading Mask needs no loop.
 * Each mutating method adds or removes entries, then recomputes the mask and bumps a version
 * counter. The nested enumerator captures that counter when created and throws once it changes, so
 * the collection must not be modified inside a foreach over it.
 */
namespace ElviRa {
	using System;
	using System.Collections;
	using System.Linq;
	using System.Runtime.InteropServices;

	public class NamedBitCollection : IEnumerable {
		private int _version;
		private ArrayList _bits;
		private long _mask;

		public NamedBitCollection()
				: this(new ArrayList()) {}

		/// <summary>
		/// Copies the list of references, so the copy can gain or lose bits without touching the
		/// source while still sharing the NamedBit objects.
		/// </summary>
		protected NamedBitCollection(NamedBitCollection other)
				: this(new ArrayList(other._bits)) {}

		public NamedBitCollection(ICollection other)
				: this(new ArrayList(other)) {}

		private NamedBitCollection(ArrayList bits) {
			this._version = 0;
			this._bits = bits;
			this.CalculateMask();
		}

		public NamedBitCollection Clone() {
			return new NamedBitCollection(this);
		}

		public override string ToString() {
			string[] bits = new string[this._bits.Count];
			for(int i = 0; i < this._bits.Count; i++) {
				bits[i] = ((NamedBit)this._bits[i]).Name;
			}
			return string.Join(",", bits);
		}

		public NamedBitCollectionEnumerator GetEnumerator() {
			return new NamedBitCollectionEnumerator(this);
		}

		public int Count {
			get { return this._bits.Count; }
		}

		public bool Contains(NamedBit bit) {
			return this._bits.Contains(bit);
		}

		public bool Contains(string bitName) {
			return this._bits.Cast<NamedBit>().Any(bit => bit.Name == bitName);
		}

		/// <summary>
		/// Removes only the first bit with that name; if none matches, First throws
		/// InvalidOperationException before anything is removed.
		/// </summary>
		public void Remove(string bitName) {
			var toRemove = this._bits.Cast<NamedBit>().First(bit => bit.Name == bitName);
			this._bits.Remove(toRemove);
			this.CalculateMask();
			this._version++;
		}

		public NamedBit this[int index] {
			get { return (NamedBit)this._bits[index]; }
		}

		/// <summary>
		/// Appends to the bits already held rather than replacing them; empty pieces such as the
		/// middle one in "a,,b" are skipped, and an unresolved name throws MetaLoadException.
		/// </summary>
		public void FromToken(string token, BitNameResolver resolver) {
			string[] bits = token.Split(',');
			foreach(string bitname in bits) {
				if(bitname != null && bitname.Length > 0) {
					NamedBit bit = resolver(bitname);
					if(bit == null) {
						throw new MetaLoadException(string.Format("No such bit '{0}'", bitname));
					}
					this._bits.Add(bit);
				}
			}
			this.CalculateMask();
			this._version++;
		}

		/// <summary>
		/// Walks all 64 bit positions of a long and passes each set position to the resolver, e.g.
		/// mask 5 (binary 101) calls resolver(0) and resolver(2). Results are appended without a
		/// duplicate check.
		/// </summary>
		public void FromMask(long mask, BitResolver resolver) {
			long b = 1;
			byte i = 0;
			while(i < Marshal.SizeOf(typeof(long)) * 8) {
				if(b == (mask & b)) {
					this._bits.Add(resolver(i));
				}
				++i;
				b = b << 1;
			}
			this.CalculateMask();
			this._version++;
		}

		/// <summary>
		/// Adds only bits that are not already present, using the list's Equals-based Contains, so
		/// overlapping collections add no duplicates.
		/// </summary>
		public void Merge(NamedBitCollection other) {
			foreach(NamedBit bit in other) {
				if(!this._bits.Contains(bit)) {
					this._bits.Add(bit);
				}
			}
			this.CalculateMask();
			this._version++;
		}

		public long Mask {
			get { return this._mask; }
		}

		private void CalculateMask() {
			this._mask = 0;
			foreach(NamedBit bit in this._bits) {
				this._mask |= bit.Mask;
			}
		}
		public class NamedBitCollectionEnumerator : IEnumerator {
			private NamedBitCollection _collection;
			private int _version;
			private int _index;
			private NamedBit _currentelement;

			internal NamedBitCollectionEnumerator(NamedBitCollection collection) {
				this._collection = collection;
				this._version = collection._version;
				this._index = -1;
				this._currentelement = null;
			}

			/// <summary>
			/// Throws before the first MoveNext and after MoveNext has returned false.
			/// </summary>
			public NamedBit Current {
				get {
					if(this._index < 0) {
						throw new System.InvalidOperationException("EnumNotStarted");
					}
					if(this._currentelement == null) {
						throw new System.InvalidOperationException("EnumEnded");
					}
					return this._currentelement;
				}
			}

			public void Reset() {
				if(this._version != this._collection._version) {
					throw new System.InvalidOperationException("EnumFailedVersion");
				}
				this._index = -1;
				this._currentelement = null;
			}
			
			object IEnumerator.Current {
				get { return this.Current; }
			}

			/// <summary>
			/// Past the last element, the current element becomes null and false is returned.
			/// </summary>
			public bool MoveNext() {
				if(this._version != this._collection._version) {
					throw new System.InvalidOperationException("EnumFailedVersion");
				}
				this._index++;
				this._currentelement = (this._index < this._collection.Count) ? this._collection[this._index] : null;
				return (this._currentelement != null);
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
	}
}
