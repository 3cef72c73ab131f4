/*
 * An ambit spanning several scopes, whose oids are copied into a list at construction so later
 * changes to the source don't affect it.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Visibility {
	public class MultiScopeAmbit : Ambit {
		private readonly IEnumerable<Oid> _scopeOids;

		public MultiScopeAmbit(IEnumerable<Oid> scopeOids) {
			_scopeOids = scopeOids.ToList();
		}
		
		public override bool? IsVisible(IVisiblityCallback visibility) {
			bool? z;
			foreach(var scopeOid in _scopeOids) {
				z = visibility.GetVisibilityFor((int)scopeOid.Key);
				// Stops at the first scope answering true or null. For example, answers false,
				// null, true return null. All false, or no scopes at all, gives false.
				if(z != false) {
					return z;
				}
			}
			return false;
		}
	}
}
