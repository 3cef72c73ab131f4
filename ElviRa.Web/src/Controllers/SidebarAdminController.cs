/*
 * Renders the _sidebar_admin partial view, using the admin menu from the menu option repository as
 * its model.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.Controllers
{
    public class SidebarAdminController : IceNineController
    {
        private readonly IMenuOptionRepository _menuOptionRepository;

        public SidebarAdminController(IMenuOptionRepository menuOptionRepository)
        {
            _menuOptionRepository = menuOptionRepository;
        }

        public ActionResult Index()
        {
            return PartialView("_sidebar_admin", _menuOptionRepository.AdminMenu);
        }
    }
}
