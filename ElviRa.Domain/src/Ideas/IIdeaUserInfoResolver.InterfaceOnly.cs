/*
 * Resolves a member Oid into an IdeasUserInfo for that member.
 */
namespace ElviRa.Domain.Ideas
{
    public interface IIdeaUserInfoResolver
    {
        IdeasUserInfo ResolveForMember(Oid memberId);
    }
}
