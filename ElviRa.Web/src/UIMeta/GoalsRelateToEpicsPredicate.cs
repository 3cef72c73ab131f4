using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when goals relate to epics.
/// </summary>
[Entity]
public interface GoalsRelateToEpicsPredicate : Predicate
{
}
