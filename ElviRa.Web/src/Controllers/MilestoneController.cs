/*
 * Milestone asset controller. All behavior comes from AssetController configured with
 * MilestoneModelBuilder, and the constructor only forwards its dependencies.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class MilestoneController : AssetController<MilestoneModelBuilder>
    {
        public MilestoneController(IAssetRecoveryService assetRecoveryService, MilestoneModelBuilder modelBuilder, IDatabase database)
            : 
            base(assetRecoveryService, modelBuilder, database)
        {
        }
    }
}
