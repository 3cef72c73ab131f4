/*
 * Serves a planning room's panels as one resource through four Index overloads, chosen by HTTP
 * verb. GET renders the view, while POST, PUT and DELETE add, edit or remove a plugin instance
 * through the injected panel repository. Each is keyed by the room context string, and edits and
 * removals also take the instance Guid.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Controllers
{
    public class PanelDefinition
    {
        public string Id { get; set; }
        public string Name { get; set; }

    }
    public class PlanningRoomPanelController : IceNineController
    {
        public PlanningRoomPanelController(IPlanningRoomPanelRepository pluginRepository)
        {
            PluginRepository = pluginRepository;
        }

        public IPlanningRoomPanelRepository PluginRepository { get; private set; }

        [HttpGet]
        public ActionResult Index(string roomcontext)
        {
            return View();
        }

        [HttpPost]
        public ActionResult Index(string roomcontext, PluginInstance plugin)
        {
            if (PluginRepository.Add(roomcontext, plugin))
                return Json(plugin);

            // A false result from Add ends the request with an exception rather than a JSON reply,
            // so the plugin is echoed back only on success.
            throw new Exception("Plugin could not be installed");
        }

        [HttpPut]
        public ActionResult Index(string roomcontext, Guid instanceid, PluginInstance plugin)
        {
            PluginRepository.Edit(roomcontext, instanceid, plugin);

            return Json(plugin);
        }

        [HttpDelete]
        public ActionResult Index(string roomcontext, Guid instanceid)
        {
            PluginRepository.Remove(roomcontext, instanceid);
            return new EmptyResult();
        }
    }
}
