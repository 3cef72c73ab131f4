/*
 * Exposes REST-style Index endpoints that install (POST), configure (PUT) and uninstall (DELETE)
 * team room plugin instances through the plugin repository, and a localized form view for creating
 * a progression. SaveProgressionBoardPluginInstance builds progression and package configuration
 * values, then looks up the room's progression board plugin. When there is none, it creates one
 * from the plugin definition and goes through the install path. Otherwise it replaces the existing
 * instance's parameters and goes through the configure path.
 */
namespace ElviRa.Web.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;

    using ElviRa.Web.Framework;
    using ElviRa.Web.Models.TeamRoom;
    using ElviRa.Web.Util;

    public class TeamRoomPluginsController : IceNineController
    {
        public ITeamRoomPluginRepository PluginRepository { get; private set; }

        private readonly ILocalizer _localizer;

        public TeamRoomPluginsController(ITeamRoomPluginRepository pluginRepository, ILocalizer localizer)
        {
            PluginRepository = pluginRepository;
            _localizer = localizer;
        }

        [HttpPost]
        public ActionResult Index(string roomcontext, PluginInstance plugin)
        {
            if (PluginRepository.Install(roomcontext, plugin))
            {
                return Json(plugin);
            }

            // A failed install surfaces as an unhandled exception rather than as an error result.
            throw new Exception("Plugin could not be installed");
        }

        [HttpPut]
        public ActionResult Index(string roomcontext, Guid instanceid, PluginInstance plugin)
        {
            // The repository's result is not checked; the posted plugin is echoed back as it was
            // received.
            PluginRepository.Configure(roomcontext, instanceid, plugin);
            return Json(plugin);
        }

        [HttpDelete]
        public ActionResult Index(string roomcontext, Guid instanceid)
        {
            PluginRepository.Uninstall(roomcontext, instanceid);
            return new EmptyResult();
        }

        public ViewResult CreateProgression()
        {
            // The localizer keys separate their parts with apostrophes.
            ViewData["FormTitle"] = _localizer.Resolve("TeamRoomPlugins'ProgressionBoard'CreateProgressionTitle");
            ViewData["InputPlaceholder"] = _localizer.Resolve(
                "TeamRoomPlugins'ProgressionBoard'CreateProgressionPlaceholder");
            ViewData["SaveText"] = _localizer.Resolve("Button'Save");
            ViewData["CancelText"] = _localizer.Resolve("Button'Cancel");

            return View("create-progression");
        }

        [HttpPost]
        public ActionResult SaveProgressionBoardPluginInstance(string teamRoomId, string progressionId)
        {
            // Every instance saved here gets the progression from the request and the fixed
            // package value ALL_PACKAGES.
            var configurationValues = new List<PluginInstance.ConfigurationValue>
                                          {
                                              new PluginInstance.ConfigurationValue
                                                  {
                                                      Id = "progression", Value = progressionId
                                                  },
                                              new PluginInstance.ConfigurationValue
                                                  {
                                                      Id = "package",
                                                      Value = "ALL_PACKAGES"
                                                  }
                                          };

            var pluginInstance =
                PluginRepository.GetProgressionBoardPluginInstance("TeamRoom:" + teamRoomId);

            if (pluginInstance == null)
            {
                var pluginDefinition = PluginRepository.GetProgressionBoardPluginDefinition();
                pluginInstance = new PluginInstance
                {
                    PluginId = pluginDefinition.Id,
                    Name = pluginDefinition.Name,
                    Type = pluginDefinition.Type,
                    ConfigurationParameters = configurationValues
                };

                // The POST Index overload is called directly, so its install and exception
                // behaviour is reused, but its HttpPost attribute plays no part in this call.
                return Index(teamRoomId, pluginInstance);
            }

            // The existing configuration values are replaced, not merged.
            pluginInstance.ConfigurationParameters = configurationValues;

            return Index(teamRoomId, pluginInstance.Id, pluginInstance);
        }
    }
}
