/*
 * Build run detail controller; every action comes from the generic base, with BuildRunModelBuilder
 * supplying the models.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers {
	public class BuildRunController : AssetController<BuildRunModelBuilder> {
		public BuildRunController(IAssetRecoveryService assetRecoveryService, BuildRunModelBuilder modelBuilder, IDatabase database)
				: base(assetRecoveryService, modelBuilder, database) {
		}
	}
}
