using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when analytics is enabled.
/// </summary>
[Entity]
public interface IsAnalyticsEnabledPredicate : Predicate
{
}
