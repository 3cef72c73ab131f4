/*
 * Serves the hover partial for a list: the record for the oid, deleted ones included, goes into
 * ViewData as "assetHover" for the partial to render.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class ListController : IceNineController
    {
        private readonly IDatabase _database;

        public ListController(IDatabase database)
        {
            _database = database;
        }

        [HttpGet]
        public ActionResult Hover(string oid)
        {
            // The second argument is the asset type token parsed from the same oid string.
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<ListHoverViewModel>(oid, Helper.ToOid(oid).AssetType.Token);
            return PartialView();
        }
    }
}
