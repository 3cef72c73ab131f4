using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class TemplateController : IceNineController
    {
        public ViewResult Page()
        {
            // These are used to decide whether to show links within the user experience to create a new
            // instance of one of these asset types.
            
            ViewData["requestEnabled"] = "Request".IsAssetTypeVisible();

            return View();
        }

        public ViewResult EpicTemplates()
        {
            return View("EpicTemplates");
        }
    }
}
