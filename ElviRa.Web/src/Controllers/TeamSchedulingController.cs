/*
 * Renders the team scheduling page view without supplying any model or data.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Controllers {
	public class TeamSchedulingController : IceNineController {
		public ViewResult Page() {
			return View();
		}
    }
}
