using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds on hosted deployments.
/// </summary>
[Entity]
public interface IsHostedSystemPredicate : Predicate
{
}
