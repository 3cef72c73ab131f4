using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the selected scopes include the primary scope.
/// </summary>
[Entity]
public interface ScopeContextContainsPrimaryScopePredicate : Predicate
{
}
