/*
 * Renders the member role page view through a single Page action that passes no model.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class MemberRoleController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }
    }
}
