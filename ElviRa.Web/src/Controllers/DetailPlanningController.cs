/*
 * Serves the detail planning page and a GET endpoint that reads the common team and iteration
 * filter values through resolved filter meta and returns them as JSON defaults for inline filters.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Controllers {
    public class DetailPlanningController : IceNineController {
        public ViewResult Page() {
            return View();
        }

        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults() {
            var localFilterMeta = Locator.Resolve<IFilterMeta>();

            var teamValue = localFilterMeta.GetResolver("Planning/TeamCommon/Filter/Team")
                                           .LoadValue();
            // A stored "-" is sent as an empty string; any other value passes through unchanged,
            // e.g. "-" gives "" and "abc" stays "abc".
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
