using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A menu item that the sidebar menu shows as one of its options.
/// </summary>
[Entity]
public interface SidebarEntity : MenuItem, IVisibleEntity
{
}
