using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when a schedule is set in the context.
/// </summary>
[Entity]
public interface ScheduleContextIsNotNullPredicate : Predicate
{
}
