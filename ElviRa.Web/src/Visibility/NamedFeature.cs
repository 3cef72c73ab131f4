/*
 * Gives a feature name value identity: two features are equal when their names match, and the hash
 * follows the name.
 */
using System;
using ElviRa.Profile;
using ElviRa.Web.Util;

namespace ElviRa.Web.Visibility {
	public class NamedFeature {
		public readonly string Name;
		public NamedFeature(string name) { Name = name; }


		public override bool Equals(object obj) {
			var that = obj as NamedFeature;
			if(that == null) {
				return false;
			}
			if(ReferenceEquals(this, that)) {
				return true;
			}
			return this.Name == that.Name;
		}
		/// <summary>
		/// Name must not be null for hashing.
		/// </summary>
		public override int GetHashCode() { return Name.GetHashCode(); }
		public static bool operator == (NamedFeature a, NamedFeature b) {
			// The casts to object stop this operator from calling itself. Two nulls are equal, but
			// exactly one null is not.
			if((object)a == null || (object)b == null) {
				return (object)a == null && (object)b == null;
			}
			return a.Equals(b);
		}
		public static bool operator != (NamedFeature a, NamedFeature b) {
			return !(a == b);
		}
	}
}
