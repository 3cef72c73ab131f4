/*
 * Renders home-page fragments: GettingStarted fills ViewData with the configured edition view, a
 * sidebar Rooms link and the release-notes community URL before returning the getting-started
 * partial, and Subscriptions returns its default view.
 */
namespace ElviRa.Web.Controllers
{
    using System.Linq;
    using System.Web.Mvc;

    using ElviRa.Licensing;
    using ElviRa.Licensing.Managers;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.Framework;
    using ElviRa.Web.MetaControllers;
    using ElviRa.Web.Models;

    public class HomeController : IceNineController
    {
        private readonly IUrlResolver _urlResolver;

        public HomeController(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }

        public PartialViewResult GettingStarted()
        {
            const string TILES_GETTING_STARTED_STANDARD_MENU_ITEM_ID = "SidebarRooms";
            ViewData["editionView"] = LicensingSettings.GetConfigurationValue(ConfigurationKey.EditionView);
            // The SidebarRooms menu option is looked up only when the edition view is exactly
            // general-getting-started; a missing option yields null through ?.Url, as does any
            // other edition.
            ViewData["sidebarRoomsUrl"] = ViewData["editionView"] as string == "general-getting-started" ? Locator
                .Resolve<IMenuOptionRepository>()
                .SidebarMenu
                .FirstOrDefault(option => option.ID == TILES_GETTING_STARTED_STANDARD_MENU_ITEM_ID)
                ?.Url
                : null;
            ViewData["releaseNoteURL"] = _urlResolver.ContextualCommunitySiteUrl("AgilityReleaseNotes");
            return PartialView("getting-started");
        }

        public ActionResult Subscriptions()
        {
            return View();
        }
    }
}
