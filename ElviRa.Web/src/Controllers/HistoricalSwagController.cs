using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Answers the team grid's HistoricalSwagColumn when a team's target period is edited, as
    /// HistoricalVelocityController answers the velocity column.
    /// </summary>
    public class HistoricalSwagController : IceNineController
    {
        private readonly ITeamService _teamService;
        private readonly IMetaModel _metaModel;

        public HistoricalSwagController(ITeamService teamService, IMetaModel metaModel)
        {
            _teamService = teamService;
            _metaModel = metaModel;
        }

        /// <summary>
        /// The team's historical SWAG text over the period (such as "3 Weeks"); with no period, the
        /// column's default window.
        /// </summary>
        public ActionResult Refresh(string oid, string period)
        {
            var window = string.IsNullOrEmpty(period) ? HistoricalSwagColumn.DefaultWindow : Duration.Parse(period);
            return Json(_teamService.GetHistoricalSwagText(Oid.FromToken(oid, _metaModel), window), JsonRequestBehavior.AllowGet);
        }
    }
}
