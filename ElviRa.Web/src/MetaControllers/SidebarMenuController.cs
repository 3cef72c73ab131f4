/*
 * Builds sidebar options. Each option starts as an empty SidebarMenuOption and is then filled from
 * the item's controller, which must implement ISidebarEntityController.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class SidebarMenuController : MenuController, ISidebarMenuController
	{
		public override IList<MenuOption> Options =>
			GetOptions<SidebarEntity>(_menu);

		protected override MenuOption CreateMenuOption(MenuItem menuItem)
		{
			// Ignores the item; every field is set in AugmentMenuOption.
			return new SidebarMenuOption();
		}

		protected override void AugmentMenuOption<T>(MenuOption option, MenuItem menuItem, IMenuItemController menuItemController)
		{
			var sidebarOption = (SidebarMenuOption) option;

			// The cast throws InvalidCastException if the item's controller is not a sidebar
			// controller.
			var sidebarmenuItemController = (ISidebarEntityController) menuItemController;
			sidebarOption.SidebarDisplayMode = sidebarmenuItemController.SidebarDisplayMode;
			sidebarOption.DisplayMode = sidebarmenuItemController.DisplayMode;
			sidebarOption.IconName = sidebarmenuItemController.IconName;
			// A TagRoot of "Reports" resolves "Reports'MenuText".
			sidebarOption.Text = _localizer.Resolve(sidebarmenuItemController.TagRoot + "'MenuText");
		}
	}
}
