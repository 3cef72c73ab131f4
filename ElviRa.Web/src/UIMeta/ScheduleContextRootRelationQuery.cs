using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A relation query rooted at the schedule of the context.
/// </summary>
[Entity]
public interface ScheduleContextRootRelationQuery : RootRelationQuery
{
}
