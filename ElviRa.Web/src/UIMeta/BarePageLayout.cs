using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A page layout with nothing of its own; only its type picks the layout.
/// </summary>
[Entity]
public interface BarePageLayout : PageLayout
{
}
