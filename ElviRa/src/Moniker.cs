/*
 * Identifies an asset by name rather than by number: the Oid base gets int.MinValue as its id, and
 * Key returns the name.
 */
using System;

namespace ElviRa {
	public sealed class Moniker : Oid {
		readonly string _name;

		private Moniker(IAssetType type, string name) : base(type, int.MinValue) {
			this._name = name;
		}

		/// <summary>
		/// A null name throws; when the DB.Str built from the name reports IsNull, the shared Null
		/// Oid is returned instead of a Moniker.
		/// </summary>
		public static Oid FromName(IAssetType type, string name) {
			if(name == null) {
				throw new ArgumentNullException("name");
			}
			DB.Str dbstring = new DB.Str(name);
			if(dbstring.IsNull) {
				return Null;
			}
			return new Moniker(type, (string)dbstring);
		}

		public override object Key {
			get { return this._name; }
		}

		public override bool Equals(object obj) {
			return this.Equals(obj as Moniker);
		}

		public override bool Equals(Oid other) {
			return this.Equals(other as Moniker);
		}

		public bool Equals(Moniker other) {
			if((object)other == null) { //-V3038
				return false;
			}
			if(object.ReferenceEquals(this, other)) {
				return true;
			}
			// Asset types are compared by reference, not with Equals.
			return (object)this.AssetType == (object)other.AssetType && this._name == other._name; 
		}

		public override int GetHashCode() {
			return HashCode.Hash(this.AssetType.GetHashCode(), this._name.GetHashCode());
		}
	}
}
