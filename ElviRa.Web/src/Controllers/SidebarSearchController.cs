/*
 * Renders the sidebar search tray partial, giving it the URLs of the Search controller's Advanced
 * and Deleted actions through ViewData.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class SidebarSearchController : IceNineController
    {
        private ILocalizer Localizer { get; }
        public IUrlHelper UrlHelper { get; }

        public SidebarSearchController(
            ILocalizer localizer, IUrlHelper urlHelper)
        {
            Localizer = localizer;
            UrlHelper = urlHelper;
        }

        public ActionResult Index(string concept)
        {
            // Both URLs come from the injected IUrlHelper, and the ViewData dictionary itself is
            // passed as the partial's model.
            ViewData["AdvancedSearchDeletedUrl"] = UrlHelper.Action("Deleted", "Search");
            ViewData["AdvancedSearchUrl"] = UrlHelper.Action("Advanced", "Search");
            return PartialView("_search_tray", ViewData);
        }
    }
}
