using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the security settings allow logging out.
/// </summary>
[Entity]
public interface CanLogOut : Predicate
{
}
