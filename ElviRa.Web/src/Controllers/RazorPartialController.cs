/*
 * MVC controller whose Index action only renders its default view.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    public class RazorPartialController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
