using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the primary scope has a schedule.
/// </summary>
[Entity]
public interface PrimaryScopeHasSchedulePredicate : Predicate
{
}
