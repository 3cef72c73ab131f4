/*
 * Renders the default view for the Page action without passing any data.
 */
using System.Web;
using System.Web.Mvc;

using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
	public class TestSuiteController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }
    }
}
