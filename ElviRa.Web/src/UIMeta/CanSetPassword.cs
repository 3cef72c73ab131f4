using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when passwords can be set, that is when single sign-on is off.
/// </summary>
[Entity]
public interface CanSetPassword : Predicate
{
}
