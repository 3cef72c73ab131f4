using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when a primary scope is set in the context.
/// </summary>
[Entity]
public interface PrimaryScopeExistsPredicate : Predicate
{
}
