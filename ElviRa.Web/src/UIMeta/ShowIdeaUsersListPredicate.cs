using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when ideas are on and the idea users list tab is visible to the member.
/// </summary>
[Entity]
public interface ShowIdeaUsersListPredicate : Predicate
{
}
