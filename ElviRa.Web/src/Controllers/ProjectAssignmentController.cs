/*
 * Renders the project assignment page view without any model or data.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class ProjectAssignmentController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }
    }
}
