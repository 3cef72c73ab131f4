/*
 * Holds the menu controllers and the menu options they build, each created on first read through a
 * Lazy field and then kept for the life of the repository. Controllers come from the injected
 * factory, keyed by a menu ID and a navigation type code. Each controller receives CurrentPage as
 * it stands when that controller is first built, so SetCurrentPage must be called before any
 * controller or menu property is read. Menu properties read their controller properties, so
 * reading a menu also builds its controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class MenuOptionRepository : IMenuOptionRepository
    {
        // store the controllers so we don't need to recreate them all the time
        // this never changes so it's safe to store these
        private readonly Lazy<IColumnedMenuController> _adminMenuController;
        private readonly Lazy<IColumnedMenuController> _homeMenuController;
        private readonly Lazy<IMenuController> _mainMenuButtonController;
        private readonly Lazy<IMenuController> _utilityMenuController;
        /// <summary>
        /// Kept private and typed as the concrete MenuController, because _processMenuControllers
        /// reads its MenuItemIDs to decide which process menus exist.
        /// </summary>
        private readonly Lazy<MenuController> _processMenuController;
        /// <summary>
        /// One columned controller for each item ID of the process menu, in that order.
        /// </summary>
        private readonly Lazy<IEnumerable<IColumnedMenuController>> _processMenuControllers;
        private readonly Lazy<IMenuController> _conversationLiteSidebarMenuController;
        private readonly Lazy<IMenuController> _sidebarMenuController;
        private readonly Lazy<IMemberMenuController> _memberMenuController;
        private readonly Lazy<IColumnedMenuController> _reportsMenuController;

        // store the results of the menus so we don't need to rebuild them with each ajax request
        private readonly Lazy<ColumnedMenuOption> _adminMenu;
        private readonly Lazy<ColumnedMenuOption> _homeMenu;
        private readonly Lazy<MenuOption> _mainMenuButton;
        private readonly Lazy<IEnumerable<MenuOption>> _utilityMenu;
        /// <summary>
        /// Holds only the process menus whose controllers returned an option.
        /// </summary>
        private readonly Lazy<IEnumerable<ColumnedMenuOption>> _processMenus;
        private readonly Lazy<IEnumerable<SidebarMenuOption>> _sidebarMenu;
        private readonly Lazy<IEnumerable<SidebarMenuOption>> _converastionLiteSidebarMenu;
        private readonly Lazy<AvatarMenuOption> _memberMenu;
        private readonly Lazy<ColumnedMenuOption> _reportsMenu;

        /// <summary>
        /// Passed to the factory inside every controller Lazy, so its value at first evaluation is
        /// the one that controller keeps; setting it later does not affect controllers already
        /// built.
        /// </summary>
        public Page CurrentPage { get; private set; }

        public ColumnedMenuOption AdminMenu => _adminMenu.Value;
        public ColumnedMenuOption HomeMenu => _homeMenu.Value;
        public MenuOption MainMenuButton => _mainMenuButton.Value;
        public IEnumerable<MenuOption> UtilityMenu => _utilityMenu.Value;
        public IEnumerable<ColumnedMenuOption> ProcessMenus => _processMenus.Value;
        public IEnumerable<SidebarMenuOption> SidebarMenu => _sidebarMenu.Value;
        public IEnumerable<SidebarMenuOption> ConversationLiteSidebarMenu => _converastionLiteSidebarMenu.Value;
        public AvatarMenuOption MemberMenu => _memberMenu.Value;
        public ColumnedMenuOption ReportsMenu => _reportsMenu.Value;

        public IColumnedMenuController AdminMenuController => _adminMenuController.Value;
        public IColumnedMenuController HomeMenuController => _homeMenuController.Value;
        public IMenuController MainMenuButtonController => _mainMenuButtonController.Value;
        public IMenuController UtilityMenuController => _utilityMenuController.Value;
        private MenuController ProcessMenuController => _processMenuController.Value;
        public IEnumerable<IColumnedMenuController> ProcessMenuControllers => _processMenuControllers.Value;
        public IMenuController SidebarMenuController => _sidebarMenuController.Value;
        public IMenuController ConversationLiteSidebarMenuController => _conversationLiteSidebarMenuController.Value;
        public IMemberMenuController MemberMenuController => _memberMenuController.Value;
        public IColumnedMenuController ReportsMenuController => _reportsMenuController.Value;

        public void SetCurrentPage(Page currentPage)
        {
            CurrentPage = currentPage;
        }

        public MenuOptionRepository(IMenuControllerFactory controllerFactory)
        {
            // Each factory call pairs a menu ID with a NavTypeValues code. The reports menu uses
            // the ID SidebarReportsMenu with the sidebar code, and the main menu button uses the
            // Unknown code.
            _adminMenuController = new Lazy<IColumnedMenuController>(() => controllerFactory.Get<IColumnedMenuController>("AdminMenu", NavTypeValues.AdminNav, CurrentPage));
            _homeMenuController = new Lazy<IColumnedMenuController>(() => controllerFactory.Get<IColumnedMenuController>("HomeMenu", NavTypeValues.MainNav, CurrentPage));
            _mainMenuButtonController = new Lazy<IMenuController>(() => controllerFactory.Get<IMenuController>("MainMenuButton", NavTypeValues.Unknown, CurrentPage));
            _utilityMenuController = new Lazy<IMenuController>(() => controllerFactory.Get<IMenuController>("UtilityMenu", NavTypeValues.MainNav, CurrentPage));
            _processMenuController = new Lazy<MenuController>(() => controllerFactory.Get<MenuController>("ProcessMenu", NavTypeValues.MainNav, CurrentPage));
            // Each item ID of the process menu is itself used as a menu ID for the factory, always
            // with the main-nav code.
            _processMenuControllers = new Lazy<IEnumerable<IColumnedMenuController>>(() => ProcessMenuController.MenuItemIDs.Select(m => controllerFactory.Get<IColumnedMenuController>(m, NavTypeValues.MainNav, CurrentPage)));
            _conversationLiteSidebarMenuController = new Lazy<IMenuController>(() => controllerFactory.Get<IMenuController>("ConversationLiteSidebarMenu", NavTypeValues.ConversationLiteSideBar, CurrentPage));
            _sidebarMenuController = new Lazy<IMenuController>(() => controllerFactory.Get<IMenuController>("SidebarMenu", NavTypeValues.SideBar, CurrentPage));
            _memberMenuController = new Lazy<IMemberMenuController>(() => controllerFactory.Get<IMemberMenuController>("MemberMenu", NavTypeValues.MainNav, CurrentPage));
            _reportsMenuController = new Lazy<IColumnedMenuController>(() => controllerFactory.Get<IColumnedMenuController>("SidebarReportsMenu", NavTypeValues.SideBar, CurrentPage));

            // A null admin option is replaced by ColumnedMenuOption.Null, so callers need no null
            // check. The home menu on the next line has no such fallback and passes on whatever
            // its controller returns.
            _adminMenu = new Lazy<ColumnedMenuOption>(() => AdminMenuController.GetMenuOption() ?? ColumnedMenuOption.Null);
            _homeMenu = new Lazy<ColumnedMenuOption>(() => HomeMenuController.GetMenuOption());

            // Single() requires exactly one option from the main menu button controller. Zero or
            // several throw InvalidOperationException when MainMenuButton is first read, and the
            // Lazy then rethrows that exception on every later read.
            _mainMenuButton = new Lazy<MenuOption>(() => MainMenuButtonController.GetMenuOptions().Single());
            _utilityMenu = new Lazy<IEnumerable<MenuOption>>(() => UtilityMenuController.GetMenuOptions());
            // Process menus whose controller returns null are dropped, so there can be fewer menus
            // than process controllers.
            _processMenus = new Lazy<IEnumerable<ColumnedMenuOption>>(() => ProcessMenuControllers.Select(m => m.GetMenuOption()).Where(m => m != null));
            // Cast requires every sidebar option to be a SidebarMenuOption. Any other option type
            // throws InvalidCastException when the sequence is enumerated, not when the Lazy is
            // evaluated.
            _sidebarMenu = new Lazy<IEnumerable<SidebarMenuOption>>(() => SidebarMenuController.GetMenuOptions().Cast<SidebarMenuOption>());
            _converastionLiteSidebarMenu = new Lazy<IEnumerable<SidebarMenuOption>>(() => ConversationLiteSidebarMenuController.GetMenuOptions().Cast<SidebarMenuOption>());
            // Reads the member controller's MenuOption property rather than calling a build
            // method.
            _memberMenu = new Lazy<AvatarMenuOption>(() => MemberMenuController.MenuOption);
            // Same null fallback as the admin menu.
            _reportsMenu = new Lazy<ColumnedMenuOption>(() => ReportsMenuController.GetMenuOption() ?? ColumnedMenuOption.Null);
        }
    }
}
