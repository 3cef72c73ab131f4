using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the current user is an ideas administrator.
/// </summary>
[Entity]
public interface IsCurrentUserIdeasAdministratorPredicate : Predicate
{
}
