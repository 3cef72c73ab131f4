/*
 * Builds menu options for one menu entity. Each visible item becomes an option that carries
 * localized text, a URL and nested options for submenus. The page currently shown determines which
 * direct child is marked selected. A menu item resolves to a page through a "permalink": the
 * user's saved page choice for that menu, or else its first visible non-spacer item, following
 * nested menus down to a page. Submenu controllers come from the controller factory and receive
 * this controller's current page and the navigation tag with its depth incremented.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.EntityStorage;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers
{
    
    public class MenuController : IMenuController
    {
        protected Menu _menu;
        private Page _currentPage;
        protected IUIFactory _uiFactory;
        protected ILocalizer _localizer;
        protected IEntitySpace _userSpace;
        protected IEntitySpace _systemSpace;
        private IPredicateEvaluator _evaluator;
        protected IEntityControllerFactory _controllerFactory;
        private IVisibilityManager _visibilityManager;

        public IEntity Entity { set { _menu = (Menu) value; } }
        public IUIFactory UIFactory { set { _uiFactory = value; } }
        public ILocalizer Localizer { set { _localizer = value; } }
        public IEntitySpace UserEntitySpace { set { _userSpace = value; } }
        public IEntitySpace SystemEntitySpace { set { _systemSpace = value; } }
        public ElviRa.Web.MetaControllers.PredicateControllers.IPredicateEvaluator PredicateEvaluator { set { _evaluator = value; } }
        public IEntityControllerFactory EntityControllerFactory { set { _controllerFactory = value; } }
        public IVisibilityManager VisibilityManager { set { _visibilityManager = value; } }

        public IUrlResolver UrlResolver {protected get; set; }
        
        public virtual Page CurrentPage
        {
            protected get
            {
                return _currentPage;
            }
            // A null page is ignored. A page is accepted only if this menu is among its ancestors;
            // otherwise the previous value is kept.
            set
            {
                if (value == null)
                {
                    return;
                }

                Menu iAPI = value.ParentMenu;
                while (iAPI != null && iAPI != _menu)
                {
                    iAPI = MenuHelpers.ParentOf(iAPI);
                }

                if (iAPI == _menu)
                {
                    _currentPage = value;
                }
            }
        }

        /// <summary>
        /// For a columned menu, the items of every column, followed by the footer's items, are
        /// flattened into one sequence. Other menus return their own items.
        /// </summary>
        protected IEnumerable<MenuItem> AllItems(Menu menu)
        {
            var columnedMenu = menu as ColumnedMenu;
            if (columnedMenu == null)
            {
                return menu.Items;
            }

            IEnumerable<Menu> columnsAndFooter = columnedMenu.Columns;
            if (columnedMenu.Footer != null)
            {
                columnsAndFooter = columnsAndFooter.Append(columnedMenu.Footer);
            }

            return columnsAndFooter.SelectMany(c => c.Items);
        }

        public DisplayMode DisplayMode
        {
            get
            {
                return DisplayMode.CurrentWindow;
            }
        }

        /// <summary>
        /// Returns an option for this menu itself, or null when it is hidden. Its URL target is the
        /// menu's permalink.
        /// </summary>
        public MenuOption MenuOption
        {
            get
            {
                var selectedItem = GetSelectedItem();
                if (!IsVisible(_menu))
                {
                    return null;
                }

                string permalink = GetPermalink(_menu);
                return MakeOption<MenuItem>(_menu, permalink, _menu == selectedItem);
            }
        }

        public virtual IList<MenuOption> Options
        {
            get
            {
                return GetOptions<MenuItem>(_menu);
            }
        }

        /// <summary>
        /// Items are included only when they are visible and resolve to a permalink. A menu with no
        /// reachable visible page is therefore left out.
        /// </summary>
        protected IList<MenuOption> GetOptions<T>(Menu menu) where T : MenuItem
        {
            var selectedItem = GetSelectedItem();
            var res = new List<MenuOption>();

            foreach (var item in menu.Items)
            {
                // Every item must be of type T, or the cast throws.
                var menuItem = (T)item;

                string permalink = GetPermalink(menuItem);

                if (IsVisible(menuItem) && permalink != null)
                {
                    MenuOption option = MakeOption(menuItem, permalink, item == selectedItem);
                    res.Add(option);
                }
            }

            return res;
        }

        protected MenuOption MakeOption<T>(T menuItem, string pageId, bool selected) where T : MenuItem
        {
            var option = CreateMenuOption(menuItem);
            // A spacer option gets only the Spacer flag and skips all other fields.
            option.Spacer = menuItem is MenuSpacer;

            if (option.Spacer)
            {
                return option;
            }

            option.ID = menuItem.ID;
            // For example, the title Backlog gives the text key "Backlog'MenuText". The
            // description key is "Backlog'Description" unless the item supplies its own
            // Description, which is then resolved as the key.
            string title = menuItem.Title ?? menuItem.ID;
            string menuLabel = title + "'MenuText";
            string descriptionLabel = title + "'Description";
            option.Text = _localizer.Resolve(menuLabel);
            option.Description = _localizer.Resolve(menuItem.Description ?? descriptionLabel);
            option.TextTag = menuLabel;
            option.Selected = selected;
            option.HelpTopic = menuItem.HelpTopic;
            option.Color = menuItem.Color;
            option.IconName = menuItem.IconName;
            option.CssClass = menuItem.CssClass;

            if (pageId != null)
            {
                // The permalink ID is looked up in the system space as T, and that entity's
                // controller supplies the URL and the display mode.
                var page = _systemSpace.Get<T>(pageId);
                var controller = (IMenuItemController)_controllerFactory.GetController(page);
                option.Url = controller.GetUrl();

                // Tags the URL with "feat-nav" set to NavType plus NavDepth. For example, a top
                // controller with NavType "main" at depth 0 gives "main0", and its submenu gives
                // "-main1". Because "-" + null is "-", submenus always tag their URLs, even when
                // the top controller has no NavType.
                if (NavType != null)
                {
                    option.Url = V1Url.AddQueryParameter(option.Url, "feat-nav", NavType + NavDepth.ToString());
                }

                // Under the three team room report menus, the RoomContext request value is copied
                // into the URL so the report stays in the same room.
                if (IsRoomReportsMenu(menuItem.ParentMenu?.ID))
                {
                    string roomID = System.Web.HttpContext.Current.Request["RoomContext"];
                    option.Url = V1Url.AddQueryParameter(option.Url, "RoomContext", roomID);
                }

                option.DisplayMode = controller.DisplayMode;
                AugmentMenuOption<T>(option, menuItem, controller);
            }

            // A submenu's options are rebuilt by a child controller and replace this option's
            // nested options, which nests the tree recursively.
            var menu = menuItem as Menu;
            if (menu != null && menu.Items != null)
            {
                var ctl = CreateSubMenuController(menu);
                option.ReplaceOptions(ctl.Options);
            }

            return option;
        }

        private bool IsRoomReportsMenu(string menuItem)
        {
            var roomAttributes = new List<string>()
            {
                "ActionMenu.Reports.TeamRoom",
                "ActionMenu.Reports.KanbanTeamRoom",
                "ActionMenu.Reports.PlanningRoom"
            };

            return roomAttributes.Any(m => m.Equals(menuItem));
        }

        protected virtual MenuOption CreateMenuOption(MenuItem menuItem)
        {
            return new MenuOption();
        }

        /// <summary>
        /// Subclasses can add extra data to an option here. The base implementation does nothing.
        /// </summary>
        protected virtual void AugmentMenuOption<T>(MenuOption option, MenuItem menuItem, IMenuItemController menuItemController) where T : MenuItem
        {
        }

        public int NavDepth { get; set; }
        public string NavType { get; set; }

        /// <summary>
        /// Returns null when the entity does not exist, so Get is called only for entities that are
        /// present.
        /// </summary>
        protected static EType GetEntity<EType>(string id, IEntitySpace space) where EType : class, IEntity
        {
            if (!space.Exists<EType>(id))
            {
                return null;
            }

            return space.Get<EType>(id);
        }

        protected bool IsVisible(MenuItem item)
        {
            // An item must pass both the visibility manager and its VisibleIf predicate.
            return _visibilityManager.IsVisible(item) && _evaluator.Evaluate(item.VisibleIf);
        }

        public IMenuController SelectedSubmenu
        {
            get
            {
                // Only a selected child that is itself a menu has a submenu controller.
                var selectedMenu = GetSelectedItem() as Menu;
                if (selectedMenu == null)
                {
                    return null;
                }

                return CreateSubMenuController(selectedMenu);
            }
        }

        protected IMenuController CreateSubMenuController(Menu menu)
        {
            var menuController = (IMenuController)_controllerFactory.GetController(menu);
            menuController.CurrentPage = CurrentPage;
            // Each level adds one leading "-" to the tag and one to the depth, which feeds the
            // "feat-nav" value built in MakeOption.
            menuController.NavType = "-" + NavType;
            menuController.NavDepth = NavDepth + 1;

            return menuController;
        }

        /// <summary>
        /// Spacers are never chosen, and columned menus are searched across all their columns and
        /// then the footer.
        /// </summary>
        protected MenuItem FirstPermalinkItem(Menu menu)
        {
            return AllItems(menu).FirstOrDefault(
                testItem => IsVisible(testItem) && !(testItem is MenuSpacer));
        }

        protected MenuItem GetSelectedItem()
        {
            if (_currentPage == null)
            {
                return null;
            }

            // Walks up from the current page until it reaches the ancestor whose parent is this
            // menu. For example, page P inside submenu S inside this menu gives S. If the walk
            // runs out of parents, the result is null.
            MenuItem iAPI = _currentPage;
            while (iAPI != null && MenuHelpers.ParentOf(iAPI) != _menu)
            {
                iAPI = MenuHelpers.ParentOf(iAPI);
            }

            return iAPI;
        }

        protected string GetPermalink(MenuItem item)
        {
            // Descends through nested menus until a non-menu item is reached, then returns that
            // item's ID. For example, menu A, whose first visible item is submenu B, whose first
            // visible item is page P, gives "P".
            while (item is Menu)
            {
                MenuCustomization menuCustomization = GetEntity<MenuCustomization>(
                    _uiFactory.EntityCustomizationId(item), _userSpace);

                if (menuCustomization != null)
                {
                    Page page = GetEntity<Page>(menuCustomization.SelectedPage, _systemSpace);
                    // A saved page that no longer exists or no longer lies under this menu is
                    // cleared from the customization.
                    if (page == null || !PageBelongsTo(page, (Menu)item))
                    {
                        menuCustomization.SelectedPage = null;
                    }
                    else if (((IPageController)_controllerFactory.GetController(page)).IsVisible)
                    {
                        return menuCustomization.SelectedPage;
                    }
                }

                var menu = (Menu)item;
                item = FirstPermalinkItem(menu);
                // A menu without any visible non-spacer item has no permalink, which hides it in
                // GetOptions.
                if (item == null)
                {
                    return null;
                }
            }

            return item.ID;
        }

        /// <summary>
        /// Walks through every ancestor of the page, not just its direct parent, looking for the
        /// given menu.
        /// </summary>
        private bool PageBelongsTo(MenuItem page, Menu ancestor)
        {
            MenuItem iAPI = page;
            while (iAPI != null)
            {
                var menu = MenuHelpers.ParentOf(iAPI);
                if (menu == ancestor)
                {
                    return true;
                }

                iAPI = menu;
            }
            return false;
        }

        public string GetUrl()
        {
            // A menu has no URL of its own; its options link to pages through permalinks.
            throw new System.InvalidOperationException("cannot navigate directly to a menu - only a page");
        }

        public IEnumerable<string> MenuItemIDs
        {
            // Lists only the menu's direct Items, not the column and footer items that AllItems
            // flattens.
            get { return _menu.Items.Select(i => i.ID); }
        }
    }
}
