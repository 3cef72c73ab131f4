using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the logged-in user has a timesheet manager.
/// </summary>
[Entity]
public interface HasTimesheetManagerPredicate : Predicate
{
}
