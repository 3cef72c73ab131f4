/*
 * Renders the story status hover partial. Hover loads the StoryStatusHoverViewModel for the given
 * oid, including deleted records, and hands it to the partial through ViewData["assetHover"].
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class StoryStatusController : IceNineController
    {
        private readonly IDatabase _database;

        public StoryStatusController(IDatabase database)
        {
            _database = database;
        }

        [HttpGet]
        public ActionResult Hover(string oid)
        {
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<StoryStatusHoverViewModel>(oid);
            return PartialView();
        }
    }
}
