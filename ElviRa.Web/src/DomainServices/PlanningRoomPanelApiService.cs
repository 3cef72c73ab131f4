/*
 * Turns planning room panel API calls into IPlanningRoomService calls and wraps the results in API
 * models. A panel type name from the client is matched case-insensitively against the room's
 * available panels before install. Installing with a config validates it first, installs the
 * panel, then applies the config through Update. Without a config, or when InstallPanel returns
 * null, the panel is read back from a freshly loaded room configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ElviRa.Utility.Extensions.StringExtensions;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Api;
using ElviRa.Web.Panels;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    public class PlanningRoomPanelApiService : IPlanningRoomPanelApiService {
        private readonly IPlanningRoomService _planningRoomService;
        private readonly ILocalizer _localizer;

        public PlanningRoomPanelApiService(IPlanningRoomService planningRoomService, ILocalizer localizer) {
            _planningRoomService = planningRoomService;
            _localizer = localizer;
        }

        public IEnumerable<PanelDefinitionModel> GetAvailablePanels(string roomContext) {
            var roomConfiguration = _planningRoomService.GetRoomConfiguration(roomContext);
            return roomConfiguration.AvailablePanels().Select(x => new PanelDefinitionModel(x, roomConfiguration, _localizer));
        }

        /// <summary>
        /// Each installed panel is paired with the available panel type of exactly the same Type.
        /// The Select is lazy, so the models are built when the caller enumerates.
        /// </summary>
        public IEnumerable<InstalledPanelModel> GetInstalledPanels(string roomContext) {
            var roomConfiguration = _planningRoomService.GetRoomConfiguration(roomContext);
            var availablePanels = roomConfiguration.AvailablePanels();
            var installedPanels = _planningRoomService.GetInstalledPanels(roomContext).Select(p => {
                    var pType = availablePanels.FirstOrDefault(x => x.Type == p.Type);
                    return new InstalledPanelModel(p, pType, roomConfiguration, _localizer);
                });

            return installedPanels;
        }

        public InstalledPanelModel Install(string roomContext, string type, PanelConfigUpdateModel panelConfig) {
            var panelType = GetParsedPanelType(roomContext, type);

            // The config is validated before InstallPanel is called.
            if (panelConfig != null) {
                _planningRoomService.ValidatePanelConfiguration(roomContext, panelType, panelConfig.Title, panelConfig.Url,
                        panelConfig.UseRoomDefaults, panelConfig.EpicType, panelConfig.Perspective);
            }

            PanelInstance installedPanel = _planningRoomService.InstallPanel(roomContext, panelType);

            // With both a config and a new instance, the result comes from Update, which applies
            // the title, URL, epic type, perspective and single-level flag.
            if (panelConfig != null && installedPanel != null) {
                return Update(roomContext, installedPanel.Id, panelConfig);
            }

            var completeConfiguration = _planningRoomService.GetRoomConfiguration(roomContext);

            // When InstallPanel returns null, the first installed panel of that type in the
            // reloaded configuration is used instead.
            installedPanel = installedPanel ?? completeConfiguration.InstalledPanels.FirstOrDefault(x => x.Type == panelType);
            return new InstalledPanelModel(installedPanel, _planningRoomService.GetPanelType(roomContext, panelType), completeConfiguration, _localizer);
        }

        public void Uninstall(string roomContext, Guid panelId) {
            _planningRoomService.UninstallPanel(roomContext, panelId);
        }

        /// <summary>
        /// panelConfig must not be null. Its fields go straight to the room service, and the model
        /// is rebuilt from the returned instance and the current room configuration.
        /// </summary>
        public InstalledPanelModel Update(string roomContext, Guid panelId, PanelConfigUpdateModel panelConfig) {
            var panelInstance = _planningRoomService.Update(roomContext, panelId, panelConfig.Title, panelConfig.Url,
                panelConfig.EpicType, panelConfig.UseRoomDefaults, panelConfig.Perspective, panelConfig.IsSingleLevel);
            var panelType = _planningRoomService.GetPanelType(roomContext, panelInstance.Type);
            var roomConfig = _planningRoomService.GetRoomConfiguration(roomContext);
            return new InstalledPanelModel(panelInstance, panelType, roomConfig, _localizer);
        }

        /// <summary>
        /// Returns the canonical casing of an available panel type; for example, 'backlog' returns
        /// 'Backlog' when that type is available. An unknown type throws a localized DataException.
        /// </summary>
        private string GetParsedPanelType(string roomContext, string type) {
            var roomConfig = _planningRoomService.GetRoomConfiguration(roomContext);
            var availableNames = roomConfig.AvailablePanels().Select(x => x.Type);
            var parsedType = availableNames.FirstOrDefault(x => x.EqualsIgnoringCase(type));
            if (parsedType == null) {
                throw new DataException(_localizer.Resolve("Exception'TeamRoom'Configure'InvalidPanelType"));
            }

            return parsedType;
        }
    }
}
