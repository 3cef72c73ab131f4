/*
 * Records members added to teams as a collection of member Oids per team Oid. Looking up a team
 * with no entry yields an empty collection.
 */
using System.Collections.Generic;

namespace ElviRa.Domain.CapacityPlanning {
	public class CapacityPlanTeamMemberOverride {
		private readonly Dictionary<Oid, OidCollection> _addedMembers = new Dictionary<Oid, OidCollection>();

		public IDictionary<Oid, OidCollection> AddedMembers { get { return _addedMembers; } }

		private void AddToCollection(Oid team, Oid member, IDictionary<Oid, OidCollection> toActOn) {
			OidCollection members;
			// The team's collection is created and stored on its first addition.
			if(!toActOn.TryGetValue(team, out members)) {
				members = new OidCollection();
				toActOn.Add(team, members);
			}
			members.Add(member);
		}

		public void Add(Oid team, Oid member) {
			AddToCollection(team, member, _addedMembers);
		}

		public void Remove(Oid team, Oid member) {
			OidCollection members;
			// A team's collection stays in the dictionary, possibly empty, after its last member
			// is removed.
			if(_addedMembers.TryGetValue(team, out members) && members.Contains(member))
				members.Remove(member);
		}
		public OidCollection GetAddedMembers(Oid team) {
			OidCollection list;
			// This fresh collection is not stored, so anything added to it is not kept.
			if(!_addedMembers.TryGetValue(team, out list))
				list = new OidCollection();
			return list;
		}
	}
}
