using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depicts controller class for Retrospective.
    /// </summary>
    public class RetrospectiveController : AssetController<RetrospectiveModelBuilder> {
        /// <summary>
        /// Constructor for RetrospectiveController Class.
        /// </summary>
        public RetrospectiveController(IAssetRecoveryService assetRecoveryService, RetrospectiveModelBuilder modelBuilder, IDatabase database) : base(assetRecoveryService, modelBuilder, database) {
        }

        /// <summary>
        /// Depicts method for Page.
        /// </summary>
        /// <returns></returns>
        public ViewResult Page() {
            // Renders the default Page view; the page loads its data through base controller
            // actions.
            return View();
        }
    }
}
