using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when a scope label narrows the scope context.
/// </summary>
[Entity]
public interface ScopeContextFilteredByProgramPredicate : Predicate
{
}
