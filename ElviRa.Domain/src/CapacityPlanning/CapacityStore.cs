/*
 * Exposes the protected cache of CapacityResolver as a public Save, so callers can fill the
 * capacity indexes directly.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.CapacityPlanning {
	public class CapacityStore : CapacityResolver {
		public void Save(double? capacity, Oid team, Oid member, Oid timebox, Oid capacityOid) {
			Cache(capacity, team, member, timebox, capacityOid);
		}
	}
}
