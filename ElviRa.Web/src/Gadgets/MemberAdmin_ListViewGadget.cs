/*
 * Gives the member admin list grid a multi-action menu row, registering the menu-item script
 * before the renderer is built.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class MemberAdmin_ListViewGadget : GridGadget
	{
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			ScriptSite.Uses("V1.MenuItems");
			return new MultiActionMenuRenderer(new MemberAdminMultiActionMenu(), false);
		}
	}
}
