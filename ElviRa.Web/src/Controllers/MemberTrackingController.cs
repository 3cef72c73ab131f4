/*
 * Serves the member tracking page and a GET endpoint that reads the common team and iteration
 * filter values and returns them as JSON with team and timebox properties.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Controllers {
    public class MemberTrackingController : IceNineController {
        public ViewResult Page() {
            return View();
        }

        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults() {
            var localFilterMeta = Locator.Resolve<IFilterMeta>();

            var teamValue = localFilterMeta.GetResolver("Planning/TeamCommon/Filter/Team")
                                           .LoadValue();
            // "-" is mapped to an empty string for both values; other values are returned exactly
            // as loaded.
            teamValue = teamValue == "-" ? "" : teamValue;

            var iterationValue = localFilterMeta.GetResolver("Planning/IterationCommon/Filter/Iteration")
                                           .LoadValue();
            iterationValue = iterationValue == "-" ? "" : iterationValue;

            return Json(new {
                                team = teamValue,
                                timebox = iterationValue
                            });
        }
    }
}
