/*
 * MVC controller for program assets that reuses the shared asset-controller base with a
 * ProgramModelBuilder and adds a Page action rendering its default view.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class ProgramController : AssetController<ProgramModelBuilder>
    {
        public ProgramController(IAssetRecoveryService assetRecoveryService, ProgramModelBuilder modelBuilder, IDatabase database)
            : base(assetRecoveryService, modelBuilder, database)
        {
        }

        public ViewResult Page()
        {
            return View();
        }
    }
}
