using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when ideas are on and the ideas list tab is visible to the member.
/// </summary>
[Entity]
public interface ShowIdeasListPredicate : Predicate
{
}
