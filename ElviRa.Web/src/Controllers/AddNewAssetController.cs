/*
 * Serves the "add new" menu for asset types in two forms: Index renders it as a view and
 * GetMenuItems returns it as JSON. Both call GenerateMenuItems, so the two outputs hold the same
 * entries in the same order. GenerateMenuItems draws on the injected services: the URL resolver
 * builds each link, the context manager supplies the default scope token, the localizer resolves
 * titles, and the icon service gives icon markup and ids. Static visibility checks decide each
 * entry's Enabled flag. The list is rebuilt on every call and nothing is kept between requests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Model;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Controllers
{
    /// <summary> This class handles the various actions on the AddNewAsset controller </summary>
    public class AddNewAssetController : IceNineController
    {
        #region Instance Data
        /// <summary>
        /// Builds three kinds of links: GadgetPath for the modal entries, WidgetPage for the
        /// widget-page entries and MvcAction for the template-list gadgets.
        /// </summary>
        private readonly IUrlResolver _url;
        /// <summary>
        /// Only DefaultScope.Token is read from this, and it becomes the ContextOid of the Story,
        /// Defect and Milestone entries.
        /// </summary>
        private readonly IContextManager _contextManager;
        /// <summary>
        /// Used only by Index, so a client that fetches the JSON through GetMenuItems gets no
        /// script registration from this controller.
        /// </summary>
        private readonly IScriptSite _scriptSite;
        /// <summary>
        /// Resolves each entry's text key into the icon title and is passed to GetModalConfig for
        /// the modal entries; the Text property itself keeps the unresolved key.
        /// </summary>
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Template entries ask this service for icons with AssetState.Template, and every other
        /// entry passes null, so a type gets a distinct icon in its template variant.
        /// </summary>
        private readonly IAssetIconService _assetIconService;
        #endregion


        #region Ctor
        /// <summary>
        /// The controller keeps no state beyond these references, so each action depends only on
        /// the services and on visibility at the time of the call.
        /// </summary>
        public AddNewAssetController(IUrlResolver url, IContextManager contextManager, IScriptSite scriptSite, ILocalizer localizer, IAssetIconService assetIconService)
        {
            // Dependencies are stored as given; no null checks are made here.
            _url = url;
            _contextManager = contextManager;
            _scriptSite = scriptSite;
            _localizer = localizer;
            _assetIconService = assetIconService;
        }
        #endregion



        #region Controller Action Methods
        /// <summary>
        /// Passes the list straight to the default view as its model.
        /// </summary>
        public ActionResult Index()
        {
            // Registers the client script the menu view depends on before the view is rendered.
            _scriptSite.Uses("V1.MenuItems");
            // Disabled entries are not filtered out here; the view receives all of them and must
            // act on each entry's Enabled flag itself.
            var menuItems = GenerateMenuItems();

            return View(menuItems);
        }
        #endregion
        #region JSON Returns
        /// <summary>
        /// Returns the same list as Index, as JSON, so the menu can be built on the client without
        /// a full page view.
        /// </summary>
        public JsonResult GetMenuItems() 
        { 
            // Json is called without JsonRequestBehavior.AllowGet, so under ASP.NET MVC's default
            // the framework refuses to return this result to a GET request, and callers must use
            // another HTTP method.
            return Json(GenerateMenuItems());
        }
    

        /// <summary>
        /// Builds the fixed list of "add new" menu entries in display order. Text values are
        /// localizer keys rather than display text, and only the icon titles are resolved here.
        /// Story is always enabled; every other entry is enabled only when its asset type or
        /// feature is visible.
        /// </summary>
        private List<AddNewAssetMenuItem> GenerateMenuItems()
        {
            // Story, Defect and Milestone open as gadgets in a modal, so they carry GadgetPath,
            // ContextOid and ModalConfig. Request, Issue, Epic and RegressionTest link to a widget
            // page, and the "From Template" entries render a template-list gadget in a lightbox.
            var menuItems = new List<AddNewAssetMenuItem> {
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Story", Enabled = true, Url = _url.GadgetPath("Gadgets/AddNewAsset/DropDown/Controls/AddStoryTeamRoom"), GadgetPath = "Gadgets/AddNewAsset/DropDown/Controls/AddStoryTeamRoom", ContextOid = _contextManager.DefaultScope.Token, ModalConfig = DetailGadget.GetModalConfig("Link'Add New Story", "story", _localizer, false), Name = "story", IconMarkup = _assetIconService.GetAssetIconMarkup("Story", null, null, _localizer.Resolve("Link'Add New Story")), IconId = _assetIconService.GetIconId("Story", null) },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Defect", Enabled = VisibilityExtensions.IsAssetTypeVisible("Defect"), Url = _url.GadgetPath("Gadgets/AddNewAsset/DropDown/Controls/AddDefectTeamRoom"), GadgetPath = "Gadgets/AddNewAsset/DropDown/Controls/AddDefectTeamRoom", ContextOid = _contextManager.DefaultScope.Token, ModalConfig = DetailGadget.GetModalConfig("Link'Add New Defect", "defect", _localizer, false), Name = "defect", IconMarkup = _assetIconService.GetAssetIconMarkup("Defect", null, null, _localizer.Resolve("Link'Add New Defect")), IconId = _assetIconService.GetIconId("Defect", null) },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Request", Enabled = VisibilityExtensions.IsAssetTypeVisible("Request"), Url = _url.WidgetPage("Gadgets/AddNewAsset/DropDown/Controls/AddRequest"), Name = "request", IconMarkup = _assetIconService.GetAssetIconMarkup("Request", null, null, _localizer.Resolve("Link'Add New Request")), IconId = _assetIconService.GetIconId("Request", null) },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Issue", Enabled = VisibilityExtensions.IsAssetTypeVisible("Issue"), Url = _url.WidgetPage("Gadgets/AddNewAsset/DropDown/Controls/AddIssue"), Name = "issue", IconMarkup = _assetIconService.GetAssetIconMarkup("Issue", null, null, _localizer.Resolve("Link'Add New Issue")), IconId = _assetIconService.GetIconId("Issue", null) },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Epic", Enabled = VisibilityExtensions.IsAssetTypeVisible("Epic"), Url = _url.WidgetPage("Gadgets/AddNewAsset/DropDown/Controls/AddEpic"), Name = "epic", IconMarkup = _assetIconService.GetAssetIconMarkup("Epic", null, null, _localizer.Resolve("Link'Add New Epic")), IconId = _assetIconService.GetIconId("Epic", null) },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Story From Template", Enabled = VisibilityExtensions.IsFeatureVisible("StoryTemplate"), Url = _url.MvcAction<GadgetViewController>(c => c.RenderGadget("//Widgets/Popups/StoryTemplateList/Gadget")), Name = "story-from-template", IconMarkup = _assetIconService.GetAssetIconMarkup("Story", AssetState.Template, null, _localizer.Resolve("Link'Add New Story From Template")), IconId = _assetIconService.GetIconId("Story", AssetState.Template), OpenInLightboxView = true },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Defect From Template", Enabled = VisibilityExtensions.IsFeatureVisible("DefectTemplate") && VisibilityExtensions.IsAssetTypeVisible("Defect"), Url = _url.MvcAction<GadgetViewController>(c => c.RenderGadget("//Widgets/Popups/DefectTemplateList/Gadget")), Name = "defect-from-template", IconMarkup = _assetIconService.GetAssetIconMarkup("Defect", AssetState.Template, null, _localizer.Resolve("Link'Add New Defect From Template")), IconId = _assetIconService.GetIconId("Defect", AssetState.Template), OpenInLightboxView = true },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Request From Template", Enabled = VisibilityExtensions.IsAssetTypeVisible("Request"), Url = _url.MvcAction<GadgetViewController>(c => c.RenderGadget("//Widgets/Popups/RequestTemplateList/Gadget")), Name = "request-from-template", IconMarkup = _assetIconService.GetAssetIconMarkup("Request", AssetState.Template, null, _localizer.Resolve("Link'Add New Request From Template")), IconId = _assetIconService.GetIconId("Request", AssetState.Template), OpenInLightboxView = true },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Epic From Template", Enabled = VisibilityExtensions.IsFeatureVisible("StoryTemplate") && VisibilityExtensions.IsAssetTypeVisible("Epic"), Url = _url.MvcAction<GadgetViewController>(c => c.RenderGadget("//Widgets/Popups/EpicTemplateList/Gadget")), Name = "epic-from-template", IconMarkup = _assetIconService.GetAssetIconMarkup("Epic", AssetState.Template, null, _localizer.Resolve("Link'Add New Epic From Template")), IconId = _assetIconService.GetIconId("Epic", AssetState.Template), OpenInLightboxView = true },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New RegressionTest", Enabled = VisibilityExtensions.IsAssetTypeVisible("RegressionTest"), Url = _url.WidgetPage("Gadgets/AddNewAsset/DropDown/Controls/AddRegressionTest"), Name = "regression-test", IconMarkup = _assetIconService.GetAssetIconMarkup("RegressionTest", null, null, _localizer.Resolve("Link'Add New RegressionTest")), IconId = _assetIconService.GetIconId("RegressionTest", null) },
                                                            new AddNewAssetMenuItem { Text = "Link'Add New Milestone", Enabled = VisibilityExtensions.IsAssetTypeVisible("Milestone"), Url = _url.GadgetPath("Gadgets/AddNewAsset/DropDown/Controls/AddMilestone"), GadgetPath = "Gadgets/AddNewAsset/DropDown/Controls/AddMilestone", ContextOid = _contextManager.DefaultScope.Token, ModalConfig = DetailGadget.GetModalConfig("Link'Add New Milestone", "milestone", _localizer, false), Name = "milestone", IconMarkup = _assetIconService.GetAssetIconMarkup("Milestone", null, null, _localizer.Resolve("Link'Add New Milestone")), IconId = _assetIconService.GetIconId("Milestone", null) }
                                                          };
           // The list always has eleven entries. Request From Template depends only on Request
           // visibility. Defect From Template needs both the DefectTemplate feature and Defect
           // visibility. Epic From Template needs the StoryTemplate feature together with Epic
           // visibility, so hiding that feature disables both the story and the epic template
           // entries.
           return menuItems;
        }
        #endregion





    }
}
