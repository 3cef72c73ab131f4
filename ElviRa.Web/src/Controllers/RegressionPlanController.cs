/*
 * Handles regression plans entirely through AssetController, passing the recovery service, model
 * builder and database to the base with no actions of its own.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class RegressionPlanController : AssetController<RegressionPlanModelBuilder>
    {
        public RegressionPlanController(IAssetRecoveryService assetRecoveryService, RegressionPlanModelBuilder modelBuilder, IDatabase database)
            : base(assetRecoveryService, modelBuilder, database)
        {
        }
    }
}
