/*
 * A page layout with flags to hide the project bar and the sidebar.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface DefaultPageLayout : PageLayout
{
    bool HideProjectBar { get; }

    bool HideSidebar { get; }
}
