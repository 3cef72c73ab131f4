using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A sidebar drawer whose URL carries the concept of the page shown.
/// </summary>
[Entity]
public interface SidebarDrawerConceptMvcAction : SidebarDrawerMvcAction
{
}
