/*
 * Renders the epic status hover partial. Hover loads the EpicStatusHoverViewModel for the given
 * oid, including deleted records, and hands it to the partial through ViewData["assetHover"].
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class EpicStatusController : IceNineController
    {
        private readonly IDatabase _database;

        public EpicStatusController(IDatabase database)
        {
            _database = database;
        }

        [HttpGet]
        public ActionResult Hover(string oid)
        {
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<EpicStatusHoverViewModel>(oid);
            return PartialView();
        }
    }
}
