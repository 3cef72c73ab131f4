/*
 * Serves the collaborator administration page as a plain view with no model or view data.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class CollaboratorAdminController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }
    }
}
