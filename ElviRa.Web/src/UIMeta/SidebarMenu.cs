using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The sidebar menu; it shows only its SidebarEntity items.
/// </summary>
[Entity]
public interface SidebarMenu : Menu
{
}
