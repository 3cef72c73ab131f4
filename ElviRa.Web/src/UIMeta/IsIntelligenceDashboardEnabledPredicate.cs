using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the intelligence dashboard feature is on.
/// </summary>
[Entity]
public interface IsIntelligenceDashboardEnabledPredicate : Predicate
{
}
