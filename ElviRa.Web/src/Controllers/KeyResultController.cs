/*
 * Serves the hover partial for a key result: Hover loads the record for the oid, including deleted
 * ones, and places it in ViewData under "assetHover" for the partial view to render.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class KeyResultController : IceNineController
    {
        private readonly IDatabase _database;

        protected IDatabase Database
        {
            get { return _database; }
        }

        public KeyResultController(IDatabase database)
        {
            _database = database;
        }

        [HttpGet]
        public virtual ActionResult Hover(string oid)
        {
            // Null is passed as the second lookup argument, whereas ListController passes the
            // oid's asset type token.
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<KeyResultHoverViewModel>(oid, null);
            return PartialView();
        }
    }
}
