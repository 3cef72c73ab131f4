/*
 * Takes the generic asset actions from AssetController, specialized with ReleaseModelBuilder and
 * given its three dependencies through the base constructor, and adds Page, which renders the
 * default view.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class ReleaseController : AssetController<ReleaseModelBuilder>
    {
        public ReleaseController(
            IAssetRecoveryService assetRecoveryService, 
            ReleaseModelBuilder modelBuilder, 
            IDatabase database)
            : base(assetRecoveryService, modelBuilder, database)
        {
        }

        public ViewResult Page()
        {
            return View();
        }
    }
}
