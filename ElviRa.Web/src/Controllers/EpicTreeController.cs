/*
 * Renders the epic tree page: the injected gadget path resolver supplies the grid path for
 * "ProductPlanning", which is placed in ViewData under GridGadgetPath before the explicit page
 * view is rendered.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Controllers
{
    public class EpicTreeController : IceNineController
    {
        private readonly IUserSettingsService _userSettingsService;
        private readonly IUrlHelper _mvcUrlHelper;
        private readonly IResolveEpicTreeGadgetPath _epicTreeGadgetPathResolver;

        public EpicTreeController(IUserSettingsService userSettingsService, IUrlHelper mvcUrlHelper, IResolveEpicTreeGadgetPath epicTreeGadgetPathResolver)
        {
            _userSettingsService = userSettingsService;
            _mvcUrlHelper = mvcUrlHelper;
            _epicTreeGadgetPathResolver = epicTreeGadgetPathResolver;                       
        }

        public System.Web.Mvc.ViewResult Page()
        {
            ViewData["GridGadgetPath"] = _epicTreeGadgetPathResolver.GetPath("ProductPlanning");
            // The view path is given explicitly, and ViewData itself is passed as the model
            // argument.
            return View("~/Views/EpicTree/page.cshtml",ViewData);
        }
    }
}
