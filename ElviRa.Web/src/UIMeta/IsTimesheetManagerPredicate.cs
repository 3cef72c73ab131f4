using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the logged-in user manages timesheets of others.
/// </summary>
[Entity]
public interface IsTimesheetManagerPredicate : Predicate
{
}
