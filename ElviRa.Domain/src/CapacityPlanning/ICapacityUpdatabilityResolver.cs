/*
 * Answers whether capacity may be updated, through four overloads that each take a different
 * combination of team, member and timebox.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.CapacityPlanning
{
    public interface ICapacityUpdatabilityResolver
    {
        
        bool MayUpdateCapacityFor(CapacityTeam team, CapacityMember member, CapacityTimebox timebox);
        bool MayUpdateCapacityFor(CapacityTeam team, CapacityTimebox timebox);
        bool MayUpdateCapacityFor(CapacityTimebox timebox);
        bool MayUpdateCapacityFor(CapacityTeam team, CapacityMember member);

    }
}
