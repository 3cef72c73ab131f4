using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class CloseIterationController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }

        /// <summary>
        /// Specifies the ViewData for using this page as a gadget in the team room.
        /// </summary>
        /// <param name="oid">Actually the teamRoomOid</param>
        public ViewResult ForTeamRoom(string oid)
        {
            // Gadget paths switch the view to its team room variants; Page leaves them unset.
            ViewData["closeTimeboxPath"] = "//Gadgets/TeamRoom/CloseIteration/CloseTimebox";
            ViewData["closeTimeboxNextPath"] = "//Gadgets/TeamRoom/CloseIteration/CloseTimeboxNext";
            ViewData["openItemsPath"] = "//Gadgets/TeamRoom/CloseIteration/OpenItems";
            ViewData["closedItemsPath"] = "//Gadgets/TeamRoom/CloseIteration/ClosedItems";
            // The oid is a team room oid, not a timebox oid.
            ViewData["teamRoomOid"] = oid;

            return View();
        }
    }
}
