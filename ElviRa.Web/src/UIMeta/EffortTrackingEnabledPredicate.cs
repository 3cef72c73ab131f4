using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when effort tracking is enabled.
/// </summary>
[Entity]
public interface EffortTrackingEnabledPredicate : Predicate
{
}
