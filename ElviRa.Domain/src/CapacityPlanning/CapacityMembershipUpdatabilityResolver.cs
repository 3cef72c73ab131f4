/*
 * Decides whether the current user may change team membership in a capacity plan, combining a
 * privilege selection and a rights selection given at construction.
 */
namespace ElviRa.Domain.CapacityPlanning {
	public class CapacityMembershipUpdatabilityResolver {
		private readonly PermissionSelection _privileges;
		private readonly PermissionSelection _rights;

		public CapacityMembershipUpdatabilityResolver(PermissionSelection privileges, PermissionSelection rights)
		{
			_privileges = privileges;
			_rights = rights;
		}

		/// <summary>
		/// Adding needs an active team and the EditCapacities right; a member on the team's
		/// excluded list may be re-added only with the ManageTeams privilege. Contains matches by
		/// Oid.
		/// </summary>
		public bool MayAddMemberToTeam(CapacityTeam team, CapacityMember member) {
			return !team.IsInactive &&
			      (!team.ExcludedMembers.Contains(member) ||
			       _privileges.HasAll("ManageTeams")) &&
			      _rights.Has("EditCapacities");
		}

        public bool MayRemoveMemberFromTeam(CapacityTeam team, CapacityMember member)
        {
            // Removal from the none team is refused whatever permissions are held.
            if (team is NoneCapacityTeam)
            {
                return false;
            }

			return _privileges.HasAll("ManageTeams") && _rights.Has("EditCapacities");
		}
	}
}
