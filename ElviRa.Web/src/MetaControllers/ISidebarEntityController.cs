/*
 * Sidebar entry details: sidebar and general display modes, an icon name and a tag root.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public interface ISidebarEntityController
    {
        SidebarDisplayMode SidebarDisplayMode { get; }
        DisplayMode DisplayMode { get; }
        string IconName { get; }
        string TagRoot { get; }
    }
}
