/*
 * Accepts POST requests that switch a team room panel on or off. Add and Remove pass the room
 * context and panel type to the panel repository's Install and Uninstall. Add echoes the requested
 * type back as JSON, while Remove returns an empty body. A rejected type surfaces as an exception
 * thrown by the repository.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class TeamRoomPanelsController : IceNineController
    {
        public ITeamRoomPanelRepository PanelRepository { get; private set; }
        public TeamRoomPanelsController(ITeamRoomPanelRepository panelRepository) {
            PanelRepository = panelRepository;
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult Add(string roomcontext, string type) {
            PanelRepository.Install(roomcontext, type);
            // Echoes the type exactly as sent, not the normalized enum name stored by the
            // repository.
            return Json(type);
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult Remove(string roomcontext, string type) {
            PanelRepository.Uninstall(roomcontext, type);
            return new EmptyResult();
        }

    }
}
