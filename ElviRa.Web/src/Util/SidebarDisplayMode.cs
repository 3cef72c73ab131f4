/*
 * Two sidebar display choices; Drawer is the zero value and therefore the default.
 */
namespace ElviRa.Web.Util
{
	public enum SidebarDisplayMode
	{
		Drawer,
		Link
	}
}
