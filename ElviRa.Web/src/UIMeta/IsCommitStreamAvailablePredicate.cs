using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when CommitStream is visible and marked available.
/// </summary>
[Entity]
public interface IsCommitStreamAvailablePredicate : Predicate
{
}
