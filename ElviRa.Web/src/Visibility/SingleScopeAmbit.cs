/*
 * An ambit over one scope ID, which it passes straight to the callback. IsVisible is sealed, so
 * subclasses only supply the ID.
 */
using System;

namespace ElviRa.Web.Visibility {
	public abstract class SingleScopeAmbit : Ambit {
		protected abstract int? ScopeID { get; }
		
		public sealed override bool? IsVisible(IVisiblityCallback visibility) {
			return visibility.GetVisibilityFor(ScopeID);
		}
		public bool Equals (SingleScopeAmbit other) {
			var result = false;
			if(other != null){
                // Compares only the scope IDs, not the subclass, so GlobalAmbit equals
                // ScopeAmbit(null) and both share cache entries.
                result = ScopeID.Equals(other.ScopeID);
			}
			return result;
		}
		public override bool Equals(object obj) {
			return Equals(obj as SingleScopeAmbit);
		}
		public override int GetHashCode() {
			// A null scope hashes to -1, which keeps the hash consistent with Equals for ID-based
			// matches.
			return ScopeID ?? -1;
		}
	}
}
