using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when activity trending is enabled.
/// </summary>
[Entity]
public interface ActivityTrendingEnabledPredicate : Predicate
{
}
