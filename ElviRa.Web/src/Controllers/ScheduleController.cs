using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depict Controller class for Schedule
    /// </summary>
    public class ScheduleController : AssetController<ScheduleModelBuilder> {
        /// <summary>
        /// Constructor for ScheduleController class.
        /// </summary>
        public ScheduleController(IAssetRecoveryService assetRecoveryService, ScheduleModelBuilder modelBuilder, IDatabase database) : base(assetRecoveryService, modelBuilder, database) {
        }
    }
}
