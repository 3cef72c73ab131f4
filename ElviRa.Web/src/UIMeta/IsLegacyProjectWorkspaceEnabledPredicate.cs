using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the legacy project workspace feature is on.
/// </summary>
[Entity]
public interface IsLegacyProjectWorkspaceEnabledPredicate : Predicate
{
}
