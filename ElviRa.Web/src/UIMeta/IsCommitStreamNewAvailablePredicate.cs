using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the new CommitStream is available.
/// </summary>
[Entity]
public interface IsCommitStreamNewAvailablePredicate : Predicate
{
}
