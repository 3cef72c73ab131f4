/*
 * Renders the same shared epic tree page, but points its grid gadget path at EpicBreakdownList.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class EpicTreeOldController : IceNineController
    {
      
        public ViewResult Page()
        {
            ViewData["GridGadgetPath"] = "//Gadgets/ProductPlanning/EpicBreakdownList";

            return View("~/Views/EpicTree/page.cshtml", ViewData);
        }
    }
}
