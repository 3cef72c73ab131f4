using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the application's own login is used rather than single sign-on.
/// </summary>
[Entity]
public interface UsingElviRaAuthenticationPredicate : Predicate
{
}
