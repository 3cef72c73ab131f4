using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the current member is an ideas administrator.
/// </summary>
[Entity]
public interface IsIdeasAdministratorPredicate : Predicate
{
}
