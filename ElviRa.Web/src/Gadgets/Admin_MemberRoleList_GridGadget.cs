/*
 * Gives the member-role admin grid a multi-action menu row, registering the menu-item script
 * before the renderer is built.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class Admin_MemberRoleList_GridGadget : GridGadget
	{
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			ScriptSite.Uses("V1.MenuItems");
			return new MultiActionMenuRenderer(new AdminMemberRoleMultiActionMenu(), false);
		}
	}
}
