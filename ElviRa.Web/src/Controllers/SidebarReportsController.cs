/*
 * Renders the sidebar reports menu for a concept. It looks up a Page entity named after the
 * concept, gives that page, or null, to the menu repository as the current page, and then renders
 * the repository's ReportsMenu.
 */
using System.Web.Mvc;
using ElviRa.EntityStorage;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Controllers
{
    public class SidebarReportsController : Framework.IceNineController
    {
        private readonly IEntitySpace _systemSpace;
        private readonly IMenuOptionRepository _menuOptionRepository;

        public SidebarReportsController(IEntitySpace systemSpace, IMenuOptionRepository menuOptionRepository)
        {
            _menuOptionRepository = menuOptionRepository;
            _systemSpace = systemSpace;
        }

        public ActionResult Index(string concept)
        {
            // For example, concept "Story" looks up "StoryPage". Checking Exists first means a
            // missing name yields null instead of calling Get on it.
            var controllerPageName = concept + "Page";
            Page page = _systemSpace.Exists(controllerPageName)
                            ? _systemSpace.Get<Page>(controllerPageName)
                            : null;
            // SetCurrentPage runs before ReportsMenu is read; the null case is passed on as-is.
            _menuOptionRepository.SetCurrentPage(page);
            return PartialView("_sidebar_menu", _menuOptionRepository.ReportsMenu);
        }
    }
}
