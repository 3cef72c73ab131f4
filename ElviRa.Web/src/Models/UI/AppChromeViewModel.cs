/*
 * Gathers the application's menus for the page chrome, passing most menu properties straight
 * through to the injected repository each time they are read. At construction it walks the chain
 * of selected submenu controllers once and stores it, so SubMenus and SubMenuControllers reflect
 * the selection at that moment. SubMenus pairs each controller's options with the first
 * controller's menu text as its prefix.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using System.Linq;
	using Newtonsoft.Json;
	using ElviRa.Web.MetaControllers;

	public class AppChromeViewModel : SmartViewModel
	{
		private readonly IEnumerable<IMenuController> _subMenuControllers;

		private IMenuOptionRepository Repository { get; }

		public AppChromeViewModel(IMenuOptionRepository repository)
		{
			Repository = repository;
			_subMenuControllers = GetSubMenuControllers();
			// Repository must be assigned before GetSubMenuControllers runs, because that method
			// reads it. When no submenu is selected, the list is empty and the prefix is null.
			SubMenus = new SubMenus(_subMenuControllers.Select(MenuOptionHelpers.GetMenuOptions), _subMenuControllers.FirstOrDefault()?.MenuOption.Text);
		}

		public ColumnedMenuOption AdminMenu { get { return Repository.AdminMenu; } }

		public ColumnedMenuOption HomeMenu { get { return Repository.HomeMenu; } }

		public MenuOption MainMenuButton { get { return Repository.MainMenuButton; } }

		public IEnumerable<MenuOption> UtilityMenu { get { return Repository.UtilityMenu; } }

		public IEnumerable<ColumnedMenuOption> ProcessMenus { get { return Repository.ProcessMenus; } }
		
		public IEnumerable<SidebarMenuOption> SidebarMenu { get { return Repository.SidebarMenu; } }

		public IEnumerable<SidebarMenuOption> ConversationLiteSidebarMenu { get { return Repository.ConversationLiteSidebarMenu; } }

		public SubMenus SubMenus { get; }

		public IEnumerable<IMenuController> SubMenuControllers  { get { return _subMenuControllers; } }
		public AvatarMenuOption MemberMenu { get { return Repository.MemberMenu; } }

		public bool InAdminMode
		{
			// Compares against the Null object before reading Selected, so the placeholder admin
			// menu never counts as admin mode.
			get { return AdminMenu != ColumnedMenuOption.Null && AdminMenu.Selected; }
		}

		private IEnumerable<IMenuController> GetSubMenuControllers()
		{
			var subControllers = new List<IMenuController>();
			// Takes the first selected submenu among the process menus, then falls back to the
			// utility menu, the home menu, and finally the admin menu's second level.
			var selectedController = Repository.ProcessMenuControllers.Select(c => c.SelectedSubmenu).FirstOrDefault(m => m != null)
									 ?? Repository.UtilityMenuController.SelectedSubmenu
									 ?? Repository.HomeMenuController.SelectedSubmenu
									 ?? Repository.AdminMenuController.SelectedSubmenu?.SelectedSubmenu;

			while (selectedController != null) // enumerate all submenus until we reach null
			{
				subControllers.Add(selectedController);
				selectedController = selectedController.SelectedSubmenu;	
			}
			return subControllers;
		}
	}
}
