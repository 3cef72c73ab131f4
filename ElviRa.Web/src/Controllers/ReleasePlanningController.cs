/*
 * Redirects to the releaseplanning action of the Rooms2 controller.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Controllers {
	public class ReleasePlanningController : Framework.IceNineController {

		public ActionResult Go() {
			return Redirect(Url.Action("releaseplanning", "Rooms2"));
		}

	}
}
