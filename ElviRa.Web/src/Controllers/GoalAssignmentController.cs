/*
 * Renders the goal assignment page view through a single Page action that passes no model.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class GoalAssignmentController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }
    }
}
