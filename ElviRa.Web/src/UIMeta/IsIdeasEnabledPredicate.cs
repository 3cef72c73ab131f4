using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when ideas are enabled.
/// </summary>
[Entity]
public interface IsIdeasEnabledPredicate : Predicate
{
}
