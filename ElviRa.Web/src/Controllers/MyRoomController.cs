/*
 * Hosts the personal room page and its panels. Index puts the room configuration from the room
 * service into ViewData and renders the MyRoom view. RenderPanel hands a target controller, action
 * and route values to the _panelContent partial through ViewData, and RenderMyDashboardPanel calls
 * it with fixed dashboard values. SetActivePanel records the chosen panel through the service.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    public class MyRoomController : IceNineController
    {
        private readonly IMyRoomService _myRoomService;

        public MyRoomController(IMyRoomService myRoomService) {
            _myRoomService = myRoomService;
        }


        public ViewResult Index() {

            ViewData["Config"] = _myRoomService.GetMyRoomConfig();

            return View("MyRoom");
        }

        /// <summary>
        /// Stores the target under the ViewData keys controller, action and routeValues for the
        /// _panelContent partial.
        /// </summary>
        public PartialViewResult RenderPanel(string controllerName, string actionName, object routeValues) {
            ViewData["controller"] = controllerName;
            ViewData["action"] = actionName;
            ViewData["routeValues"] = routeValues;
            return PartialView("_panelContent");
        }

        public PartialViewResult RenderMyDashboardPanel()
        {
            return RenderPanel(
                    controllerName: "Report",
                    actionName: "Dashboard",
                    routeValues: new {
                        id = "MyDashboard",
                        expand = "before",
                        hideo2n = true,
                        gadgets = new string[] { "//Gadgets/ProjectScorecardSummary/Gadget" }
                    }

                );
        }

        /// <summary>
        /// POST only; the panel id goes to the room service and the response body is empty.
        /// </summary>
        [HttpPost]
        public EmptyResult SetActivePanel(string panelId)
        {
            _myRoomService.SetActivePanel(panelId);
            return new EmptyResult();
        }
    }
}
