/*
 * Records page visits and menu selections for the current user, builds each page's layout
 * renderer, and decides whether a page is visible. BasePageController receives its collaborators
 * and its page through setter injection; these must all be set before Layout, Update, IsVisible or
 * GetUrl is used. Update is the step that writes per-user state: it records the selected page and
 * click count, then marks the page as selected in every enclosing menu. The subclasses fill the
 * layout from entity contents or from a comma-separated widget list, send a redirect instead of
 * recording anything, or also notify a report menu service after the base update.
 */
using System;
using System.Collections;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// Shared controller for every page kind; PageType fixes which page entity the Entity setter
    /// accepts.
    /// </summary>
    public class BasePageController<PageType> : IUpdateController, IPageController, IMenuItemController, INeedUIFactory, INeedSystemEntitySpace, INeedUserEntitySpace, INeedPredicateEvaluator, INeedEntity, INeedVisibilityManager, INeedUrlResolver where PageType : Page
    {
        /// <summary>
        /// Only read by GetUrl in this class; the RedirectToIceNinePageController override of
        /// GetUrl does not read it.
        /// </summary>
        public IUrlResolver UrlResolver { private get; set; }

        #region Initialization
        protected IUIFactory _uiFactory;
        protected IEntitySpace _systemSpace;
        protected IEntitySpace _userSpace;
        private IPredicateEvaluator _predicateEvaluator;
        protected PageType _page;
        private IVisibilityManager _visibilityManager;

        public IUIFactory UIFactory
        {
            set { _uiFactory = value; }
        }

        public IEntitySpace SystemEntitySpace
        {
            set { _systemSpace = value; }
        }

        public IEntitySpace UserEntitySpace
        {
            set { _userSpace = value; }
        }

        public IPredicateEvaluator PredicateEvaluator
        {
            get { return _predicateEvaluator; }
            set { _predicateEvaluator = value; }
        }

        public IEntity Entity
        {
            // The cast throws InvalidCastException when the injected entity is not a PageType; a
            // null value is stored as null.
            set { _page = (PageType)value; }
        }

        public DisplayMode DisplayMode
        {
            // Reads straight from the page, so Entity must be set before this is read.
            get { return _page.DisplayMode; }
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Gets or creates the user's settings customization, stores this page as the selected
        /// page, and bumps its click counter.
        /// </summary>
        private void SaveCurrentPage()
        {
            UserSettingsCustomization customization = GetCustomization<UserSettingsCustomization>(_uiFactory.UserSettingsCustomizationId);
            customization.SelectedPage = _page.ID;

            // The indexer yields null for a page that has no entry yet, so the first visit creates
            // the PageClicks record with count 0 and the increment below makes it 1.
            PageClicks pageClicks = customization.PageClicks[_page.ID];
            if (pageClicks == null)
            {
                pageClicks = _userSpace.New<PageClicks>(null);
                pageClicks.PageID = _page.ID;
                customization.PageClicks.Add(pageClicks);
            }
            pageClicks.Count += 1;
            pageClicks.LastTimeUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Walks from the page's parent menu up to the root and stores this page as the selection
        /// in each menu's customization. For a page under menu B, which sits under menu A, both B
        /// and A record this page; a page with no parent menu records nothing.
        /// </summary>
        private void SaveMenuSelection()
        {
            Menu currentMenu = _page.ParentMenu;
            while (currentMenu != null)
            {
                MenuCustomization customization = GetCustomization<MenuCustomization>(_uiFactory.EntityCustomizationId(currentMenu));
                customization.SelectedPage = _page.ID;
                currentMenu = MenuHelpers.ParentOf(currentMenu);
            }
        }

        /// <summary>
        /// Get-or-create by id in the user space, so callers never receive a missing customization.
        /// </summary>
        private EType GetCustomization<EType>(string id) where EType : IEntity
        {
            if (!_userSpace.Exists<EType>(id))
                return _userSpace.New<EType>(id);
            return _userSpace.Get<EType>(id);
        }
        #endregion

        #region IPageController members
        /// <summary>
        /// Returns null when the page has no layout; otherwise the UI factory renders the layout
        /// entity.
        /// </summary>
        public virtual IPageLayoutRenderer Layout
        {
            get
            {
                if (_page.Layout != null)
                {
                    PageLayout pageLayout = _page.Layout;
                    // The callback gives the layout's controller this page as CurrentPage during
                    // processing; it casts, so the layout's controller must implement
                    // IPageLayoutController.
                    return
                        (IPageLayoutRenderer)_uiFactory.ProcessEntity(pageLayout,
                                                                      delegate(IEntity entity, IRenderer render,
                                                                               IMetaController controller)
                                                                          {
                                                                              ((IPageLayoutController) controller).
                                                                                  CurrentPage = _page;
                                                                          });
                }
                else
                {
                    return null;
                }
            }
        }

        public virtual void Update(IDictionary changes)
        {
            // Popup pages leave both the click statistics and the menu selections untouched.
            if (!_page.IsPopup)
            {
                SaveCurrentPage();
                SaveMenuSelection();
            }
        }

        /// <summary>
        /// True only if the page and every menu above it pass both the visibility manager and their
        /// VisibleIf predicate.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                MenuItem currentPage = _page;
                // The walk stops at the first item that fails either check, leaving currentPage
                // non-null. If page P is visible but its parent menu M fails VisibleIf, the loop
                // halts at M and the result is false; it is true only once ParentOf returns null
                // past the root.
                while (currentPage != null && 
                    _visibilityManager.IsVisible(currentPage) && 
                    _predicateEvaluator.Evaluate((currentPage).VisibleIf)) 
                {
                    currentPage = MenuHelpers.ParentOf(currentPage);
                }
                return currentPage == null;
            }
        }

        public IVisibilityManager VisibilityManager 
        {
            set
            {
                _visibilityManager = value;
            }
        }
        #endregion

        public virtual string GetUrl()
        {
            return UrlResolver.PagePath(_page.ID);
        }
    }

    public class EntityPageController : BasePageController<EntityPage>
    {
        public override IPageLayoutRenderer Layout
        {
            get
            {
                // Takes the base renderer and appends content to it; a page without a layout
                // yields null and its contents are not processed.
                IPageLayoutRenderer layout = base.Layout;
                if (layout == null) return null;
                foreach (IEntity content in _page.Contents)
                {
                    // Gadgets whose Active predicate evaluates false are skipped; other content
                    // entities are always rendered, in the order of Contents.
                    if (content is Gadget && !PredicateEvaluator.Evaluate(((Gadget)content).Active)) continue;
                    layout.AddContentEntity(_uiFactory.ProcessEntity(content));
                }
                return layout;
            }
        }
    }

    /// <summary>
    /// Adds nothing, so legacy pages use the base layout, recording, visibility and URL behaviour
    /// unchanged.
    /// </summary>
    public class LegacyPageController : BasePageController<LegacyPage>
    {        
    }    

    public class RedirectToIceNinePageController : BasePageController<RedirectToIceNinePage>
    {
        /// <summary>
        /// Replaces the base recording with a 301 permanent redirect to the URL from GetUrl.
        /// Response.End stops further processing of the request, and no visit or menu selection is
        /// recorded.
        /// </summary>
        public override void Update(IDictionary changes)
        {
            var response = System.Web.HttpContext.Current.Response;
            response.StatusCode = 301;
            response.RedirectLocation = GetUrl();
            response.End();
        }

        public override string GetUrl()
        {
            // The URL is built from the page's Action and Controller through a helper resolved
            // from the service locator, not from UrlResolver.
            Helpers.IUrlHelper urlHelper = Locator.Resolve<Helpers.IUrlHelper>();
            return urlHelper.Action(_page.Action, _page.Controller);
        }
    }

    public class WidgetPageController : BasePageController<WidgetPage>
    {
        public override IPageLayoutRenderer Layout
        {
            get
            {
                IPageLayoutRenderer layout = base.Layout;
                if (layout == null) return null;
                // Contents holds widget identifiers separated by commas; a null or empty value
                // adds no widgets.
                if (!String.IsNullOrEmpty(_page.Contents))
                {
                    // The split does not trim, so "a,b" adds widgets "a" and "b" while "a, b" adds
                    // "a" and " b".
                    String[] contents = _page.Contents.Split(',');
                    foreach (String content in contents)
                    {
                        layout.AddContentWidget(content);
                    }
                }
                return layout;
            }
        }
    }

    public class ReportEntityPageController : EntityPageController
    {
        private readonly ReportMenuService _reportMenu;

        public ReportEntityPageController(ReportMenuService reportMenu)
        {
            _reportMenu = reportMenu;
        }

        public override void Update(IDictionary changes)
        {
            // The base update runs first, so visit statistics and menu selection are written
            // before the report menu is told about the visit.
            base.Update(changes);
            _reportMenu.Visit(_page);
        }
    }

    public class ReportWidgetPageController : WidgetPageController
    {
        private readonly ReportMenuService _reportMenu;

        public ReportWidgetPageController(ReportMenuService reportMenu)
        {
            _reportMenu = reportMenu;
        }

        public override void Update(IDictionary changes)
        {
            // Same ordering as the entity report page: base recording first, then the report menu
            // visit.
            base.Update(changes);
            _reportMenu.Visit(_page);
        }
    }
}
