using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when federated authentication is on and a platform API URL is set.
/// </summary>
[Entity]
public interface IsPlatformIdentityConfiguredPredicate : Predicate
{
}
