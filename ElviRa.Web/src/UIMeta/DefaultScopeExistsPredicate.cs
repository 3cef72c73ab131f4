using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when a default scope exists.
/// </summary>
[Entity]
public interface DefaultScopeExistsPredicate : Predicate
{
}
