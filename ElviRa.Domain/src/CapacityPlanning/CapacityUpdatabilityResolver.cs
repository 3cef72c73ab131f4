/*
 * Decides whether capacity cells may be edited: a team-and-member cell needs the EditCapacities
 * permission and a member outside the team's excluded list, a closed timebox blocks it first, and
 * the timebox-only and team-with-timebox overloads always refuse.
 */
namespace ElviRa.Domain.CapacityPlanning
{
    public class CapacityUpdatabilityResolver : ICapacityUpdatabilityResolver
    {
        private PermissionSelection _permissions;

        public CapacityUpdatabilityResolver(PermissionSelection permissions)
        {
            _permissions = permissions;
        }
        
        public bool MayUpdateCapacityFor(CapacityTeam team, CapacityMember member, CapacityTimebox timebox)
        {
            if(timebox.IsClosed) return false;

            // Contains depends on CapacityMember's equality to match excluded entries.
            return _permissions.Has("EditCapacities") && !team.ExcludedMembers.Contains(member);
        }

        public bool MayUpdateCapacityFor(CapacityTeam team, CapacityMember member)
        {
            return _permissions.Has("EditCapacities") && !team.ExcludedMembers.Contains(member);
        }

        public bool MayUpdateCapacityFor(CapacityTeam team, CapacityTimebox timebox)
        {
            return false;
        }

        public bool MayUpdateCapacityFor(CapacityTimebox timebox)
        {
            return false;
        }
    }
}
