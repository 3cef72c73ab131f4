/*
 * Controller for environment assets that adds nothing of its own; it passes its dependencies to
 * AssetController, driven by EnvironmentModelBuilder.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class EnvironmentController : AssetController<EnvironmentModelBuilder>
    {
        public EnvironmentController(IAssetRecoveryService assetRecoveryService, EnvironmentModelBuilder environmentModelBuilder, IDatabase database) : base(assetRecoveryService, environmentModelBuilder, database) { }
    }
}
