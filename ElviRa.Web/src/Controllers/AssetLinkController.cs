/*
 * Returns the links of the asset named by oidToken as JSON. AllowGet is required because MVC's
 * JsonResult otherwise refuses GET requests, and this action is GET-only.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class AssetLinkController : IceNineController
    {
        private readonly ILinkService _linkService;

        public AssetLinkController(ILinkService linkService)
        {
            _linkService = linkService;
        }

        private IList<Link> _getLinks;

        [HttpGet]
        public JsonResult GetLinks(string oidToken)
        {
            _getLinks = _linkService.GetLinks(oidToken);
            return Json(_getLinks, JsonRequestBehavior.AllowGet);
        }
	}
}
