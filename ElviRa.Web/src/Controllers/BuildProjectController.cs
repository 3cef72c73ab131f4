/*
 * Build project detail controller; every action comes from the generic base, with
 * BuildProjectModelBuilder supplying the models.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers {
	public class BuildProjectController : AssetController<BuildProjectModelBuilder> {
		public BuildProjectController(IAssetRecoveryService assetRecoveryService, BuildProjectModelBuilder modelBuilder, IDatabase database)
				: base(assetRecoveryService, modelBuilder, database) {
		}
	}
}
