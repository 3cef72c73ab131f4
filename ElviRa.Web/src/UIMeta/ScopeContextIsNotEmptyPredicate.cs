using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when at least one scope is selected.
/// </summary>
[Entity]
public interface ScopeContextIsNotEmptyPredicate : Predicate
{
}
