using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when import windows are enabled.
/// </summary>
[Entity]
public interface ImportWindowsEnabledPredicate : Predicate
{
}
