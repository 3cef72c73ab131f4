/*
 * Renders the progression board view for a room. Index looks up the room's progression board
 * plugin instance and builds a model from the delivery insights settings, the plugin's
 * "progression" and "package" configuration values, and three localized strings. The model reaches
 * the view through ViewData["model"].
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class ProgressionBoardController : IceNineController
    {
        private readonly ITeamRoomPluginRepository _configRepository;
        private readonly ILocalizer _localizer;

        public ProgressionBoardController (ITeamRoomPluginRepository config, ILocalizer localizer)
        {
            _configRepository = config;
            _localizer = localizer;
        }

        public ViewResult Index (string roomOid)
        {
            var progressionBoard = _configRepository.GetProgressionBoardPluginInstance(roomOid);
            // With no plugin instance for the room, the ?. operator leaves Endpoint and Package
            // null. SingleOrDefault gives the default when no parameter has the Id and throws when
            // more than one does.
            var model = new {
                IsConfigured = _configRepository.IsDeliveryInsightsConfigured(),
                UserCanManage = _configRepository.CanManageDeliveryInsights(),
                Insights = _configRepository.GetDeliveryInsightsApiUrls(),
                Endpoint = progressionBoard?.ConfigurationParameters.ToList().Where(config => config.Id == "progression").Select(config => config.Value).SingleOrDefault(),
                Package = progressionBoard?.ConfigurationParameters.ToList().Where(config => config.Id == "package").Select(config => config.Value).SingleOrDefault(),
                Localizations = GetLocalizations()
            };
            ViewData["model"] = model;
            return View();
        }

        /// <summary>
        /// Resolves all three localization keys in one call and returns them keyed for the view.
        /// </summary>
        private IDictionary<string, string> GetLocalizations ()
        {
            var keys = new[] {
                "ProgressionBoard",
                "Legend",
                "TeamRoomPlugins'ProgressionBoard'DeliveryInsights'Unavailable"
            };
            return _localizer.ResolveAll(keys);
        }
    }


}
