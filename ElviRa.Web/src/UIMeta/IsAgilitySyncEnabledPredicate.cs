using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the sync configuration is enabled.
/// </summary>
[Entity]
public interface IsAgilitySyncEnabledPredicate : Predicate
{
}
