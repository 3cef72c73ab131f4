/*
 * Renders the gadget host view for a gadget, identified either by path or by type and passed
 * through ViewData. Both actions establish room context and filter-meta context from the PanelId
 * parameter first.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Controllers
{
    public class GadgetViewController : IceNineController
    {
        [EstablishRoomContext, EstablishFilterMetaContext("PanelId")]
        public ActionResult RenderGadget(string gadgetPath)
        {
            ViewData["gadgetPath"] = gadgetPath;
            return View();
        }

        [EstablishRoomContext, EstablishFilterMetaContext("PanelId")]
        public ActionResult RenderGadgetByType(string gadgetType)
        {
            ViewData["gadgetType"] = gadgetType;
            return View();
        }
    }
}
