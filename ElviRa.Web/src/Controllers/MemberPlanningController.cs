/*
 * Serves the member planning page, a GET endpoint returning the common team and iteration filter
 * values as JSON inline-filter defaults, and a team room variant whose ViewData names the gadget
 * paths for the iteration summary, member list and no-member list.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Controllers {
    public class MemberPlanningController : IceNineController {
        public ViewResult Page() {
            return View();
        }

        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults() {
            var localFilterMeta = Locator.Resolve<IFilterMeta>();

            var teamValue = localFilterMeta.GetResolver("Planning/TeamCommon/Filter/Team")
                                           .LoadValue();
            // A stored "-" becomes "" in the JSON; any other value is sent as loaded, and the
            // iteration value below is treated the same way.
            teamValue = teamValue == "-" ? "" : teamValue;

            var iterationValue = localFilterMeta.GetResolver("Planning/IterationCommon/Filter/Iteration")
                                           .LoadValue();
            iterationValue = iterationValue == "-" ? "" : iterationValue;

            return Json(new {
                                team = teamValue,
                                timebox = iterationValue
                            });
        }

        /// <summary>
        /// Specifies the ViewData for using this page as a gadget in the team room.
        /// </summary>
        /// <param name="oid">Actually the teamRoomOid</param>
        public ViewResult ForTeamRoom(string oid)
        {
            // These gadget paths let the team room view load its member planning parts.
            ViewData["iterationSummary"] = "//Gadgets/TeamRoom/MemberPlanning/TaskTestSummary";
            ViewData["memberList"] = "//Gadgets/TeamRoom/MemberPlanning/MemberList";
            ViewData["noMemberList"] = "//Gadgets/TeamRoom/MemberPlanning/NoMemberList";
            // The team room oid is passed to the view unchanged.
            ViewData["teamRoomOid"] = oid;

            return View();
        }
    }
}
