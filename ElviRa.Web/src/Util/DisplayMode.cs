/*
 * Lists three display targets; Page.DisplayMode and SidebarLinkEntity.LinkDisplayMode are of this
 * type.
 */
namespace ElviRa.Web.Util
{
	public enum DisplayMode
	{
		CurrentWindow,
		NewWindow,
		Modal
	}
}
