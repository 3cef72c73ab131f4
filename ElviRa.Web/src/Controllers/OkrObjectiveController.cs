/*
 * Serves the hover partial for an OKR objective: Hover loads the record for the oid, including
 * deleted ones, and exposes it to the partial as ViewData "assetHover".
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class OkrObjectiveController : IceNineController
    {
        private readonly IDatabase _database;

        protected IDatabase Database
        {
            get { return _database; }
        }

        public OkrObjectiveController(IDatabase database)
        {
            _database = database;
        }

        [HttpGet]
        public virtual ActionResult Hover(string oid)
        {
            // Like KeyResultController, it passes null as the second lookup argument instead of an
            // asset type token.
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<OkrObjectiveHoverViewModel>(oid, null);
            return PartialView();
        }
    }
}
