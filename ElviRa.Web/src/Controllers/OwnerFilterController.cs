/*
 * Supports an owner filter. OwnerList returns the owners matching the find text as JSON, and
 * OwnerLookup renders the shared asset lookup view. ApplyPendingFilter covers both actions from
 * the class level.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    [ApplyPendingFilter]
    public class OwnerFilterController : IceNineController
    {
        private readonly IOwnerService _ownerService;

        public OwnerFilterController(IOwnerService ownerService)
        {
            _ownerService = ownerService;
        }

        [HttpPost]
        public ActionResult OwnerList(string find)
        {
            var owners = _ownerService.RetrieveOwners(find);
            return Json(owners, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public ViewResult OwnerLookup()
        {
            return View("_asset-lookup");
        }
    }
}
