using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Handles the requests for Bundle assets
    /// also shared by the Portfolio Preview Page.
    /// </summary>
    public class BundleController : AssetController<IBundleModelBuilder>
    {
        public BundleController(IAssetRecoveryService assetRecoveryService, IBundleModelBuilder modelBuilder, IDatabase database) 
            : base(assetRecoveryService, modelBuilder, database) {}

        /// <summary>
        /// Overrides the base action without adding anything: the summary for the given token comes
        /// from the shared RenderSummary in the base class.
        /// </summary>
        public override System.Web.Mvc.ActionResult Summary(string oidToken)
        {
            return RenderSummary(oidToken);
        }
    }
}
