/*
 * Loads the epic dashboard view model directly from the database by oid token.
 * EpicModelBuilder.Dashboard then adds the color name.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    public class EpicDashboardModelBuilder
    {
        private readonly IDatabase _database;
        private readonly IAssetIconService _iconService;

        public EpicDashboardModelBuilder(IDatabase database, IAssetIconService iconService)
        {
            _database = database;
            _iconService = iconService;
        }

        public EpicDashboardViewModel Create(string oidToken)
        {
            // Deleted epics are found as well, so a dashboard can still be built for them.
            var epicDashboard = _database.FindByIdIncludingDeleted<EpicDashboardViewModel>(oidToken);

            return epicDashboard;
        }
    }
}
