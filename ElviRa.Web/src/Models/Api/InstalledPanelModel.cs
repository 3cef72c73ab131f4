/*
 * API view of one installed panel, combining the instance's stored config with defaults from its
 * panel type and the room's rules.
 */
using System;
using ElviRa.Web.Extensions;
using ElviRa.Web.Panels;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Api {
    public class InstalledPanelModel {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public bool CanInstallAnother { get; set; }
        public bool CanConfigure { get; set; }

        public bool UseRoomPerspective { get; set; }

        public Perspective Perspective { get; set; }

        public bool IsSingleLevel { get; set; }

        public string EpicType { get; set; }

        public string Url { get; set; }


        /// <summary>
        /// Title and description fall back to the panel type's localized text when the instance
        /// config leaves them null. CanInstallAnother is true only for types the room lists as
        /// limitless. EpicType is read from the filter bag and is null when absent.
        /// </summary>
        public InstalledPanelModel(PanelInstance panel, IPanelType panelType, RoomConfiguration roomConfig, ILocalizer localizer) {

            Id = panel.Id.ToString();
            Title = panel.PanelConfig.Title ?? panelType.GetDisplayTitle(localizer);
            Type = panel.Type;
            Description = panel.PanelConfig.Description ?? panelType.GetDescription(localizer);
            CanConfigure = panelType.CanConfigure;
            Perspective = panel.PanelConfig.Perspective;
            UseRoomPerspective = panel.PanelConfig.UseRoomPerspective;
            IsSingleLevel = panel.PanelConfig.isSingleLevel;
            CanInstallAnother = roomConfig.LimitlessPanels().Contains(panelType.Type);
            EpicType = panel.PanelConfig.FilterBag.GetValueOrDefault("EpicType", null);
            Url = panel.PanelConfig.Url;
        }
    }
}
