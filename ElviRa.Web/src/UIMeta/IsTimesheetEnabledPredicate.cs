using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when effort tracking and the Timesheet feature are both on.
/// </summary>
[Entity]
public interface IsTimesheetEnabledPredicate : Predicate
{
}
