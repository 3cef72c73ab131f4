/*
 * A delivery asset controller whose behavior comes entirely from AssetController, specialized with
 * the delivery model builder.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class DeliveryController : AssetController<IDeliveryModelBuilder> {
        public DeliveryController(IAssetRecoveryService assetRecoveryService, IDeliveryModelBuilder modelBuilder, IDatabase database) : base(assetRecoveryService, modelBuilder, database) {
        }
    }
}
