/*
 * Renders the shared epic tree page and points its grid gadget path at EpicBreakdownListNew.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class EpicTreeNewController : IceNineController
    {
        public ViewResult Page()
        {
            ViewData["GridGadgetPath"] = "//Gadgets/ProductPlanning/EpicBreakdownListNew";

            return View("~/Views/EpicTree/page.cshtml", ViewData);
        }
    }
}
