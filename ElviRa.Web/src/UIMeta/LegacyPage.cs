using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A page served by the older page machinery; it adds nothing to Page.
/// </summary>
[Entity]
public interface LegacyPage : Page
{
}
