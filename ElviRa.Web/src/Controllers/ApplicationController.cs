/*
 * Serves the application page plus a confirm-then-act pair for revoking an application by oid and
 * another for promoting one. Each Confirm action loads the application into
 * ViewData["application"] and renders a partial view. The matching POST passes the same oid to the
 * service and returns an empty response, so any refresh is up to the caller.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class ApplicationController : IceNineController
    {
        private readonly IApplicationService _applicationService;

        public ApplicationController(IApplicationService applicationService)
        {
            _applicationService = applicationService;
        }

        public ViewResult Page()
        {
            return View();
        }

        public ActionResult ConfirmRevoke(string oid)
        {
            ViewData["application"] = _applicationService.GetApplication(oid);
            return PartialView();
        }

        [HttpPost]
        public ActionResult Revoke(string oid)
        {
            _applicationService.RevokeApplication(oid);
            return new EmptyResult();
        }

        public ActionResult ConfirmPromote(string oid)
        {
            ViewData["application"] = _applicationService.GetApplication(oid);
            return PartialView();
        }

        [HttpPost]
        public ActionResult Promote(string oid)
        {
            _applicationService.PromoteApplication(oid);
            return new EmptyResult();
        }
    }
}
