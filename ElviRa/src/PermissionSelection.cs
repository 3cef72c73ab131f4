/*
 * Maps permission tokens to a PermissionState, and a token never set reads as NotSet; only Grant
 * counts as held. NamedBit overloads look up by the bit's Name, and PrivilegesCollection is a
 * NamedBitCollection with no added behaviour.
 */
using System;
using System.Collections;

namespace ElviRa {
	
	public class PermissionSelection {
		private IDictionary _permissions;

		public PermissionSelection() {
			this._permissions = new Hashtable();
		}

		public PermissionState this[string token] {
			get { 
				if(this._permissions.Contains(token)) {
					return (PermissionState)this._permissions[token];
				}
				return PermissionState.NotSet;
			}
			// Setting replaces any earlier state for the token; NotSet can be stored and then
			// reads the same as an absent token.
			set { this._permissions[token] = value; }
		}

		public PermissionState this[NamedBit bit] {
			get { return this[bit.Name]; }
			set { this[bit.Name] = value; }
		}

		public bool Has(string token) {
			return PermissionState.Grant == this[token];
		}

		public bool Has(NamedBit bit) {
			return this.Has(bit.Name);
		}

		/// <summary>
		/// An empty list gives true here and false from HasSome.
		/// </summary>
		public bool HasAll(params string[] tokens) {
			foreach(string token in tokens) {
				if(!this.Has(token)) {
					return false;
				}
			}
			return true;
		}

		public bool HasSome(params string[] tokens) {
			foreach(string token in tokens) {
				if(this.Has(token)) {
					return true;
				}
			}
			return false;
		}

		public bool HasAll(NamedBitCollection bits) {
			foreach(NamedBit bit in bits) {
				if(!this.Has(bit)) {
					return false;
				}
			}
			return true;
		}

		public bool HasSome(NamedBitCollection bits) {
			foreach(NamedBit bit in bits) {
				if(this.Has(bit)) {
					return true;
				}
			}
			return false;
		}
	}

	public class PrivilegesCollection : NamedBitCollection {
		public PrivilegesCollection() {}
		public PrivilegesCollection(NamedBitCollection collection) : base(collection) {}
	}
}
